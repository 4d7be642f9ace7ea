using System.Collections.Generic;
using UnityEngine;

public class UIExcelLine : MonoBehaviour
{
    public int ColumCount;

    public int LineIndex { get; private set; }
    private List<UIExcelCellBase> _loadedCells = new List<UIExcelCellBase>();
    public UIExcelCellRowNumber CellRowNumberModel;
    public UIExcelCellColumnLetter CellColumnLetterModel;
    public UIExcelCell CellModel;

    private void Awake()
    {
        CellRowNumberModel.gameObject.SetActive(false);
        CellColumnLetterModel.gameObject.SetActive(false);
        CellModel.gameObject.SetActive(false);
    }

    public void Init(int lineIndex)
    {
        LineIndex = lineIndex;

        var cellRowNumber = Instantiate(CellRowNumberModel, CellRowNumberModel.transform.parent);
        cellRowNumber.gameObject.SetActive(true);
        // The header line leaves its row-number label empty.
        cellRowNumber.LabelData.text = LineIndex == 0 ? "" : LineIndex.ToString();
        _loadedCells.Add(cellRowNumber);

        for (int i = 1; i < ColumCount; i++)
        {
            if (LineIndex == 0)
            {
                var cellColumnLetter = Instantiate(CellColumnLetterModel, CellColumnLetterModel.transform.parent);
                cellColumnLetter.gameObject.SetActive(true);
                // In ASCII, i + 64 maps 1 to 'A', 2 to 'B' and so on.
                cellColumnLetter.LabelData.text = ((char)(i + 64)).ToString();
                _loadedCells.Add(cellColumnLetter);
            }
            else
            {
                var cell = Instantiate(CellModel, CellModel.transform.parent);
                cell.gameObject.SetActive(true);
                _loadedCells.Add(cell);
            }
        }
    }

    public UIExcelCell GetCell(int column)
    {
        // The cast throws InvalidCastException for index 0 and on the header line, which hold
        // other UIExcelCellBase kinds.
        return (UIExcelCell)_loadedCells[column];
    }
} 
