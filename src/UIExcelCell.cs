/*
 * One grid cell that shows either a float input or a two-option dropdown, and writes user edits
 * back to the shared cell model. SetValue stores a real value and clears any fake one, but does
 * nothing while the input has focus. SetFakeData stores a display value that wins while it is
 * non-zero. SetData then shows nothing for an empty cell, the dropdown for row 2, column 1, and
 * the float field otherwise.
 */
using TMPro;
using UnityEngine;
using NORSAREL.Utils;

public class UIExcelCell : UIExcelCellBase
{
    public CellViewFloat CellViewFloat;
    public CellViewBool CellViewBool;
    public GameObject ImageGlitch;

    /// <summary>
    /// -1000 marks a cell that never received a real value, so a real -1000 also reads as empty.
    /// </summary>
    public bool HasValue => _value != -1000f;

    public bool HasFakeData => _fakeData != 0;
    public int XLine { get; private set; }
    public int XColumn { get; private set; }

    float _value = -1000f;
    public bool IsLocked { get; private set; }

    float _fakeData;

    void Awake()
    {
        CellViewFloat.gameObject.SetActive(false);
        CellViewBool.gameObject.SetActive(false);
    }

    public void SetValue(int row, int column, float value)
    {
        if (CellViewFloat.InputFieldValue.isFocused)
        {
            return;
        }

        _fakeData = 0;
        _value = value;
        SetData(row, column);
    }

    public void SetFakeData(int row, int column,float fakeValue)
    {
        _fakeData = fakeValue;
        SetData(row, column);
    }

    void SetData(int row, int column)
    {
        this.XLine = row;
        this.XColumn = column;

        var displayValue = this.HasFakeData ? _fakeData : _value;

        var isEmpty = !HasValue && !HasFakeData;
        var isFormula = !isEmpty && (row == 2 && column == 1);
        var isValue = !isEmpty && !isFormula;
        CellViewBool.gameObject.SetActive(isFormula);
        CellViewFloat.gameObject.SetActive(isValue);
        if (isFormula)
        {
            // Values at or below 0 pick option 0 and positive values pick option 1; OnEndEditBool
            // writes back -1 or 1.
            var boolValue = displayValue <= 0 ? 0 : 1;
            if (boolValue != CellViewBool.DropdownValue.value)
            {
                CellViewBool.DropdownValue.SetValueWithoutNotify(boolValue);
            }
        }
        else if (isValue)
        {
            CellViewFloat.InputFieldValue.text = displayValue.ToString();
        }

        // The glitch overlay shows for fake, empty or locked cells. IsLocked is read here, which
        // is why UIExcel sets the lock before the value.
        ImageGlitch.SetActive(HasFakeData || !this.HasValue || IsLocked);
    }

    public void SetCellIsLocked(int row, int column, bool isLocked)
    {
        IsLocked = isLocked;
    }

    public void OnEndEditFloat()
    {
        // A failed parse leaves value at 0 and writes that; edits are always sent unlocked.
        float.TryParse(CellViewFloat.InputFieldValue.text, out float value);
        Singleton<ExcellentManager>.Instance.SetCellValue(XLine, XColumn, value, false);
    }

    public void OnEndEditBool()
    {
        var value = CellViewBool.DropdownValue.value == 0 ? -1f : 1f;
        Singleton<ExcellentManager>.Instance.SetCellValue(XLine, XColumn, value, false);
    }
}

public class UIExcelCellBase : MonoBehaviour
{
    public TextMeshProUGUI LabelData;
}
