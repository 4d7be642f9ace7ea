/*
 * Trigger that tracks whether a FirstPersonCharacter is inside, setting CharacterIsOn for the
 * console and toggling particles. On entry it calls LockCell with false for cells (1,3) to (1,5),
 * the cells the console reads as its destination. On exit it calls LockCell with true on the same
 * cells. Both LockCell calls are skipped when no ExcellentManager exists.
 */
using UnityEngine;
using NORSAREL.Utils;

public class TeleporterPlatform : MonoBehaviour 
{
    public bool CharacterIsOn;
    public ParticleSystem particles; 

    private void OnTriggerEnter(Collider other) 
    {
        if(other.GetComponent<FirstPersonCharacter>())
        {

            if(Singleton<ExcellentManager>.Instance != null)
            {
                Singleton<ExcellentManager>.Instance.LockCell(1, 3, false);
                Singleton<ExcellentManager>.Instance.LockCell(1, 4, false);
                Singleton<ExcellentManager>.Instance.LockCell(1, 5, false);
            }
            
            CharacterIsOn = true;
            particles.Play(); 
        }
    }

    private void OnTriggerExit(Collider other) 
    {
        if(other.GetComponent<FirstPersonCharacter>())
        {

            if(Singleton<ExcellentManager>.Instance != null)
            {
                Singleton<ExcellentManager>.Instance.LockCell(1, 3, true);
                Singleton<ExcellentManager>.Instance.LockCell(1, 4, true);
                Singleton<ExcellentManager>.Instance.LockCell(1, 5, true);
            }

            CharacterIsOn = false;
            particles.Stop(); 
        }
    }

}
