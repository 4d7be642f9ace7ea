/*
 * A scene-wide hub that holds the interaction label and the doors that puzzles open by list index.
 * Each frame it clears the label and shows it only for the janitor. When spreadsheet cell (2, 5)
 * is 1, it resets the cell to 0 and shows a chat message.
 */
using System.Collections.Generic;
using NORSAREL.Utils;
using TMPro;
using UnityEngine;

public class SpaceshipController : MonoBehaviour
{
    public TextMeshProUGUI InteractionLabel;
    public List<SlidingDoor> doors;
    public List<GameObject> rooms;

    private static SpaceshipController instance;
    public static SpaceshipController Instance
    {
        get
        {
            if (instance == null)
            {
                // The controller is found lazily on first access, which also caps the frame rate
                // at 30.
                Application.targetFrameRate = 30;
                instance = FindObjectOfType<SpaceshipController>();
            }
            return instance;
        }
    }

    private void Update()
    {
        InteractionLabel.text = "";
        InteractionLabel.gameObject.SetActive(ContextManager.Instance.IsJanitor);

        if(Singleton<ExcellentManager>.Instance != null &&  Singleton<ExcellentManager>.Instance.GetCellValue(2,5).Value == 1f)
        {
            Singleton<ExcellentManager>.Instance.SetCellValue(2, 5, 0f);
            ChatController.Instance.ShowChat("<3");
        }
    }

    public void OpenDoor(int id)
    {
        doors[id].Open();
    }
}
