/*
 * A plug that is repaired by looking at it and pressing R. After the cutscene it appears tilted
 * out of its outlet and sparking; before the cutscene it is placed in the outlet at once. Repair
 * animates it over 30 frames into the outlet, then stops the sparks and unlocks cells (1, 1) and
 * (2, 1). While broken, the spark sound replays each time the value returned by PlaySound has
 * counted down.
 */
using NORSAREL.Utils;
using UnityEngine;

public class RepairableSubsystem : RaycastableObject
{
    public Transform outletTarget;
    public ParticleSystem sparksParticles;

    Vector3 initialPos = Vector3.zero;
    private bool isFixed = false;
    private int fixedSteps = 0;
    

    private float playingSparkSound;

    void Start()
    {
        
    }

    void OnEnable()
    {
        if (ContextManager.Instance.IsCutsceneDone)
        {
            if(!isFixed)
            { 
                sparksParticles.Play();
                m_isBroken = true;
                transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                transform.localPosition = new Vector3(0f, -0.387f, 0.573f);
            }
        } else
        {
            // fix immediatly
            m_isBroken = false;
            transform.localEulerAngles = Vector3.zero;
            transform.position = outletTarget.position;
        }
    }

    public override void OnRepair()
    {
        isFixed = true;
        // Each step moves one thirtieth of the starting distance, so the plug arrives in exactly
        // 30 steps; for example, 0.6 units is covered at 0.02 per frame.
        initialPos = transform.position;
    }

    void Update()
    {
        if (isFixed)
        {
            if(fixedSteps < 30)
            { 
                // Thirty steps of 3 degrees undo the 90 degree tilt set in OnEnable.
                transform.localEulerAngles -= new Vector3(3f, 0f, 0f);
                transform.position = Vector3.MoveTowards(transform.position, outletTarget.position, Vector3.Distance(outletTarget.position, initialPos) / 30f);
                fixedSteps++;
                if(fixedSteps == 30)
                {
                    if (Singleton<ExcellentManager>.Instance != null)
                    {
                        SoundManager.Instance.PlaySound("SUCCESS", 1f);
                        Singleton<ExcellentManager>.Instance.LockCell(1, 1, false);
                        Singleton<ExcellentManager>.Instance.LockCell(2, 1, false);
                    }
                    sparksParticles.Stop();
                }
            }
        }
        else if (m_isBroken)
        {
            playingSparkSound -= Time.unscaledDeltaTime;
            if (playingSparkSound < 0)
            {
                playingSparkSound = SoundManager.Instance.PlaySound("GameSparks", 1f);
            }
        }

        // Runs the base R check after the animation step, so a repair made here starts moving on
        // the next frame.
        base.Update(); //resolve repair
    }
}
