/*
 * Marker subtype of UIExcelCellBase for the first cell of each line, which shows its row number.
 */
using UnityEngine;

public class UIExcelCellRowNumber : UIExcelCellBase
{

}
