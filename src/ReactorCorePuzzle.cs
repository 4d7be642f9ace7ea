/*
 * Spins the core lights at 2 degrees per second while broken and 200 after Repair. Repair also
 * raises each child light by 5 intensity per second until it reaches 100, and opens door 2.
 */
using UnityEngine;

public class ReactorCorePuzzle : MonoBehaviour
{
    public Transform coreLights;

    public Light[] allLights;

    private bool isBroken = true;

    void Update()
    {
        coreLights.transform.localEulerAngles += new Vector3(0f , Time.deltaTime * ( isBroken? 2 : 200), 0f );

        if(!isBroken)
        { 
            foreach (Transform lights in coreLights)
            {
                if(lights.GetComponent<Light>().intensity < 100)
                    lights.GetComponent<Light>().intensity += Time.deltaTime * 5;
            }
        }
    }

    public void Repair()
    {
        SoundManager.Instance.PlaySound("Button", 1f);
        isBroken = false;
        SpaceshipController.Instance.OpenDoor(2);
    }
}
