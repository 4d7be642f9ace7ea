/*
 * Shows a routine message until the cutscene is done, then a repair alert whose glow pulses.
 */
using NORSAREL.Utils;
using TMPro;
using UnityEngine;

public class FirstRoomMonitor : MonoBehaviour
{
    public TextMeshPro text;

    private float glowPower;
    private bool glowDir = true;

    private void Update()
    {
        if (!ContextManager.Instance.IsCutsceneDone)
        {
            text.text = "Space Routine Day 2020, Nothing To Report";
            return;
        }

        text.text = "CTRL center and Z Capsule disconnected\n\nRe - pair\nRe - pair";

        // The glow rises and falls by elapsed seconds, so one pulse from 0 to 1 and back takes
        // about two seconds; it can overshoot either bound by one frame's step before turning.
        text.fontMaterial.SetFloat("_GlowPower", glowPower);
        if (glowDir)
        {
            glowPower += Time.deltaTime;
            if(glowPower >= 1f)
            {
                glowDir = false;
            }
        } else
        {
            glowPower -= Time.deltaTime;
            if(glowPower <= 0f)
            {
                glowDir = true;
            }
        }
    }
}
