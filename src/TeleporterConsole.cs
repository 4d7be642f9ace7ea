/*
 * Lets the player relocate from the linked platform. While the player stands on the platform and
 * looks at the console, a prompt shows. Pressing R locks the character and plays effects, and
 * after one second the character is moved and unlocked. The target comes from cells (1,3), (1,4)
 * and (1,5) of ExcellentManager when one exists, and otherwise is a random point.
 */
using TMPro;
using UnityEngine;
using NORSAREL.Utils;

public class TeleporterConsole : RaycastableObject
{

    public TeleporterPlatform teleporterPlatform;

    public ParticleSystem idleParticles;
    public ParticleSystem activeParticles;
    private float teleportTimer = 0;
    private bool m_canTeleport = true; 
    private FirstPersonCharacter fps; 

    void Start()
    {
        fps = FindObjectOfType<FirstPersonCharacter>();   
    }

    public override void IsLookingAt()
    {
        if(teleporterPlatform.CharacterIsOn && m_canTeleport)
        {
            m_isBeingLookedAt = true;
            // Accountants get an empty label.
            SpaceshipController.Instance.InteractionLabel.text = ContextManager.Instance.IsAccountant ? "" : "Press R to relocate";
        }
    }

    void Update()
    {

        if(Input.GetKeyDown(KeyCode.R) && m_isBeingLookedAt && teleporterPlatform.CharacterIsOn && m_canTeleport)
        {
            teleportTimer = 0; 
            m_canTeleport = false;
            fps.ToggleLock(true); 
            idleParticles.Stop(); 
            activeParticles.Play(); 
            SoundManager.Instance.PlaySound("Button", 1);
            SoundManager.Instance.PlaySound("teleport", 1);
        }
        
        // The flag is cleared every frame, so R only works while IsLookingAt keeps setting it.
        m_isBeingLookedAt = false;


        if(!m_canTeleport)
        {
            // This uses scaled time, so the one-second delay stretches with Time.timeScale.
            teleportTimer += Time.deltaTime;

            if(teleportTimer > 1f)
            {
                activeParticles.Stop(); 
                m_canTeleport = true; 
                teleportTimer = 0;

                var x = Random.Range(-15f, 15f);
                var y = 0f;
                // The fallback ranges are x in [-15, 15], y at 0 and z in [-4, 40].
                var z = Random.Range(-4f, 40f);

                if(Singleton<ExcellentManager>.Instance != null)
                {
                    x = Singleton<ExcellentManager>.Instance.GetCellValue(1, 3).Value;
                    y = Singleton<ExcellentManager>.Instance.GetCellValue(1, 4).Value;
                    z = Singleton<ExcellentManager>.Instance.GetCellValue(1, 5).Value;
                }

                fps.transform.position = new Vector3(x, y, z);
                fps.ToggleLock(false);
            }
        }
        

    }
}
