using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a chat line in the janitor's or the accountant's bubble and plays its voice clip. The line stays up
/// for the clip's length, and at least MinDisplayTime when it has no voice.
/// </summary>
public class ChatController : MonoBehaviour
{
	public GameObject JanitorBubble;
	public TextMeshProUGUI JanitorText;
	public GameObject AccountantBubble;
	public TextMeshProUGUI AccountantText;
	public float MinDisplayTime = 2f;

	public static ChatController Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		JanitorBubble.SetActive(false);
		AccountantBubble.SetActive(false);
	}

	public float ShowChat(string text, bool isAccountant = true, string voice = null)
	{
		GameObject bubble = isAccountant ? AccountantBubble : JanitorBubble;
		TextMeshProUGUI label = isAccountant ? AccountantText : JanitorText;
		label.text = text;
		bubble.SetActive(true);
		float duration = voice == null ? 0f : SoundManager.Instance.PlaySound(voice);
		StartCoroutine(HideChatRoutine(bubble, label, text, Mathf.Max(duration, MinDisplayTime)));
		return duration;
	}

	private IEnumerator HideChatRoutine(GameObject bubble, TextMeshProUGUI label, string text, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (label.text == text)
		{
			bubble.SetActive(false);
		}
	}
}
