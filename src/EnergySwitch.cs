/*
 * A clickable two-state switch tied to one spreadsheet cell: activating it unlocks that cell and
 * the sibling EnergyJauge, and deactivating it locks both. Switches tagged EnergySwitch act as a
 * radio group, because activating one first deactivates every tagged switch before turning itself
 * on.
 */
using NORSAREL.Utils;
using UnityEngine;

public class EnergySwitch : MonoBehaviour
{
    private bool _state;

    /// <summary>
    /// Line and column of the cell that this switch locks and unlocks in the spreadsheet manager.
    /// </summary>
    public int ExcelLine;
    public int ExcelColumn;


    private void OnMouseDown()
    {
        if (_state)
        {
            DeactivateSwitch();
        }
        else
        {
            ActivateSwitch();
        }
    }

    public void ActivateSwitch()
    {
        SoundManager.Instance.PlaySound("Button", 1f);

        var allSwitches = GameObject.FindGameObjectsWithTag("EnergySwitch");
        foreach (var s in allSwitches)
        {
            // This includes this switch itself, so the button sound plays once per tagged switch,
            // and this switch's cell is locked before it is unlocked below.
            s.GetComponent<EnergySwitch>().DeactivateSwitch();
        }
        Singleton<ExcellentManager>.Instance.LockCell(ExcelLine, ExcelColumn, false);
        toggleSwitchState("B");
        _state = true;

        //unlock the jauge for janitor
        if(transform.parent.Find("EnergyJauge").GetComponent<EnergyJauge>() != null)
        {
            transform.parent.Find("EnergyJauge").GetComponent<EnergyJauge>().Unlock();
        }
    }

    public void DeactivateSwitch()
    {
        SoundManager.Instance.PlaySound("Button", 1f);
        Singleton<ExcellentManager>.Instance.LockCell(ExcelLine, ExcelColumn, true);
        toggleSwitchState("A");
        _state = false;

        if (transform.parent.Find("EnergyJauge").GetComponent<EnergyJauge>() != null)
        {
            transform.parent.Find("EnergyJauge").GetComponent<EnergyJauge>().Lock();
        }
    }

    /// <summary>
    /// Shows the child named Switch_State followed by the letter and hides every other child.
    /// </summary>
    private void toggleSwitchState(string stateLetter)
    {
        foreach (Transform child in transform)
        {
            if (child.name == "Switch_State" + stateLetter)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
