/*
 * Repeats an alarm while the ship is exploded and cell (1,1) holds less than 60. The value that
 * PlaySound returns serves as a countdown before the next alarm can start.
 */
using UnityEngine;
using NORSAREL.Utils;

public class ExcelComputer : MonoBehaviour
{

	private float _playingSound;

	private void Start()
	{

	}

	private void Update()
	{


		if (ExcellentManager.Instance != null)
		{

			// Unscaled time keeps the countdown running even when the game's time scale is changed
			// or paused.
			_playingSound -= Time.unscaledDeltaTime;

			if(ContextManager.Instance.IsShipExploded && ExcellentManager.Instance.GetCellValue(1,1).Value < 60f && _playingSound < 0) {
				_playingSound = SoundManager.Instance.PlaySound("Alarm");
			}
		}
	}
}
