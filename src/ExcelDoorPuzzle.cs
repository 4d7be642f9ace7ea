/*
 * Keeps door 1 open only while spreadsheet cell (4, 1) equals exactly 12, and closes the linked
 * door otherwise. Without the spreadsheet manager, pressing F12 opens it.
 */
using NORSAREL.Utils;
using TMPro;
using UnityEngine;

public class ExcelDoorPuzzle : MonoBehaviour
{
    public SlidingDoor door;
    

    private void Update()
    {
        if (Singleton<ExcellentManager>.Instance != null)
        {
            if(Singleton<ExcellentManager>.Instance.GetCellValue(4,1).Value == 12f)
            {
                SpaceshipController.Instance.OpenDoor(1);
            } else
            {
                door.Close();
            }
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.F12))
            {
                SpaceshipController.Instance.OpenDoor(1);
            }
        }
    }
}
