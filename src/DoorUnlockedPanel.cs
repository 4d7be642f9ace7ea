/*
 * Each frame, this mirrors a spreadsheet cell into a door lock. A positive value in cell (2, 1)
 * opens door 0; any other value closes the linked door. The panel text highlights which state
 * holds.
 */
using NORSAREL.Utils;
using TMPro;
using UnityEngine;

public class DoorUnlockedPanel : MonoBehaviour
{
    public SlidingDoor door;
    public TextMeshPro text;

    private bool isUnlocked;
    private float fakeTimer;
    private void Update()
    {
        if (Singleton<ExcellentManager>.Instance != null)
        {
            isUnlocked = Singleton<ExcellentManager>.Instance.GetCellValue(2, 1).Value > 0;
        } else
        {
            // Without the spreadsheet manager, the state flips every three seconds.
            fakeTimer += Time.deltaTime;
            if (fakeTimer > 3)
            {
                isUnlocked = !isUnlocked;
                fakeTimer = 0;
            }
        }

        if (isUnlocked)
        {
            text.text = "<color=green>true</color>\nfalse";
            SpaceshipController.Instance.OpenDoor(0);
        } else
        {
            text.text = "true\n<color=red>false</color>";
            door.Close();
        }
    }
}
