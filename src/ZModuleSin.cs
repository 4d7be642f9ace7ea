/*
 * Sets the local y to the sine of game time, bobbing between -1 and 1.
 */
using UnityEngine;

public class ZModuleSin : MonoBehaviour
{
    void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Sin(Time.time), transform.localPosition.z);
    }
}
