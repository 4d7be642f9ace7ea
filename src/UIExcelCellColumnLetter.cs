/*
 * Marker subtype of UIExcelCellBase for the header cells that show column letters.
 */
using UnityEngine;

public class UIExcelCellColumnLetter : UIExcelCellBase
{

}
