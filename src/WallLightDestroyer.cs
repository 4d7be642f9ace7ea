/*
 * Once the intro is done, decides each wall light's fate a single time and then drives its
 * intensity every frame.
 */
using NORSAREL.Utils;
using UnityEngine;

public class WallLightDestroyer : MonoBehaviour
{
    private bool active;

    void Update()
    {
        if(ContextManager.Instance.IsCutsceneDone && !active)
        {
            // Range(0, 10) yields 0 to 9, so 8 in 10 lights are removed. Destroy waits until the
            // end of the frame, so the rest of this frame still runs. Range(0, 5) then turns 3 in
            // 5 lights red, and red lights flicker between 0 and 3.
            if(Random.Range(0, 10) > 1)
            {
                Destroy(GetComponentInChildren<Light>());
                Destroy(this);
            }
            if(Random.Range(0, 5) > 1)
            {
                GetComponentInChildren<Light>().color = Color.red;
            }
            active = true;
        }

        if(active)
        {
            if(GetComponentInChildren<Light>().color == Color.red)
            {
                GetComponentInChildren<Light>().intensity = Random.Range(0f, 3f);
            } else
            {
                if(Singleton<ExcellentManager>.Instance != null)
                {
                    // Non-red lights follow cell (6,4), and its seeded value of 128 gives an
                    // intensity of 1.
                    GetComponentInChildren<Light>().intensity = Singleton<ExcellentManager>.Instance.GetCellValue(6, 4).Value/128f;
                }
            }
        }
    }
}
