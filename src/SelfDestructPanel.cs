/*
 * After the cutscene, shows cell (1, 1) as a whole-number countdown and repeats an alarm while it
 * is below 60. Without the manager, it shows a random number from 0 to 99 each frame. Before the
 * cutscene, the texts are blanked and hidden.
 */
using NORSAREL.Utils;
using TMPro;
using UnityEngine;

public class SelfDestructPanel : MonoBehaviour
{
    public TextMeshPro text;
    public TextMeshPro subtext;

    private float soundPlaying;

    private void Update()
    {
        if (ContextManager.Instance.IsCutsceneDone)
        {
            int selfDestructTimer = Random.Range(0, 100);
            if (Singleton<ExcellentManager>.Instance != null)
            {
                // The cast truncates, so a cell value of 59.9 displays as 59.
                selfDestructTimer = (int)Singleton<ExcellentManager>.Instance.GetCellValue(1, 1).Value;

                soundPlaying -= Time.unscaledDeltaTime;
                if(selfDestructTimer < 60 && soundPlaying < 0)
                { 
                    soundPlaying = SoundManager.Instance.PlaySound("Alarm", 1f);
                }
            }
            text.text = selfDestructTimer.ToString();
            subtext.gameObject.SetActive(true);
        } else
        {
            text.text = "";
            subtext.gameObject.SetActive(false);
        }
    }
}
