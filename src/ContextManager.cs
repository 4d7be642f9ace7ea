/*
 * Singleton holding global game state that it applies to the scene every frame. F2 switches
 * single-player mode, and in that mode Tab swaps the role. The role, the space-view flag and the
 * current mini-game then decide which light, janitor objects, accountant objects and space view
 * are switched on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContextManager : MonoBehaviour
{
	private Light directionalLight;

	public UIMainMenu UIMainMenu;
	public UISelectRole UISelectRole;
	public UIConnectToJanitor UIConnectToJanitor;
	public UIWaitingForAccountant UIWaitingForAccountant;

	public List<GameObject> JanitorStuffToActive;
	public List<GameObject> AccountantStuffToActive;

	public GameObject SpaceView;

	public static ContextManager Instance { get; private set; }

	public bool IsSinglePlayerMode
	{
		get;
		set;
	}

	public bool IsMainMenuVisible { get; set; } = true;

	public bool IsJanitor
	{
		get;
		set;
	}

	public bool IsSpaceViewActive { get; set; } = true;
	/// <summary>
	/// The role is a single flag, so the player is always exactly one of the two roles.
	/// </summary>
	public bool IsAccountant { get { return !IsJanitor; } }
	public bool IsCutsceneDone { get; set; }
	public bool IsShipExploded { get; set; }

	private void Awake()
	{
		// Needs a scene object named "Directional Light" with a Light component; otherwise this
		// line throws and Instance is never set.
		directionalLight = GameObject.Find("Directional Light").GetComponent<Light>();
		Instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F2))
		{
			IsSinglePlayerMode = !IsSinglePlayerMode;
		}
		if (IsSinglePlayerMode && Input.GetKeyDown(KeyCode.Tab))
		{
			IsJanitor = !IsJanitor;
		}
		// The light is off only while the janitor is out of the space view.
		directionalLight.enabled = !IsJanitor || IsSpaceViewActive;
		foreach (var item in JanitorStuffToActive)
		{
			// Janitor objects also stay off while any mini-game runs, so MiniGamesManager.Instance
			// must exist whenever this Update runs.
			item.SetActive(IsJanitor && !IsSpaceViewActive && MiniGamesManager.Instance.CurrentMiniGame == CurrentMiniGame.None);
		}
		foreach (var item in AccountantStuffToActive)
		{
			item.SetActive(IsAccountant && !IsSpaceViewActive);
		}
		SpaceView.SetActive(IsSpaceViewActive);
	}
}
