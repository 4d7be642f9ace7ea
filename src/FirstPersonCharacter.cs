using UnityEngine;

/// <summary>
/// The janitor: walks with Horizontal/Vertical and turns with Mouse X/Y. After every script has updated, it
/// tells the RaycastableObject straight ahead, within Reach, that it is looked at, so that the object's hint
/// is what the label shows and R acts on it the next frame.
/// </summary>
public class FirstPersonCharacter : MonoBehaviour
{
	public Transform Head;
	public float WalkSpeed = 3f;
	public float TurnSpeed = 2f;
	public float Reach = 3f;

	private bool _isLocked;

	public void ToggleLock(bool isLocked)
	{
		_isLocked = isLocked;
	}

	private void Update()
	{
		if (_isLocked)
		{
			return;
		}
		Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
		transform.position += move * WalkSpeed * Time.deltaTime;
		transform.Rotate(0f, Input.GetAxis("Mouse X") * TurnSpeed, 0f);
		Head.Rotate(-Input.GetAxis("Mouse Y") * TurnSpeed, 0f, 0f);
	}

	private void LateUpdate()
	{
		RaycastHit hit;
		if (Physics.Raycast(Head.position, Head.forward, out hit, Reach))
		{
			RaycastableObject target = hit.collider.GetComponent<RaycastableObject>();
			if (target != null)
			{
				target.IsLookingAt();
			}
		}
	}
}
