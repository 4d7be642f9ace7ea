/*
 * Loads scenes 1 and 2 additively at startup. It then polls each frame until the spaceship appears
 * and adds it and the first-person character to ContextManager's janitor list, so they follow the
 * janitor rules.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelreliaSceneLoaderManager : MonoBehaviour
{

	private bool _spaceShipControllerFound;
	private bool _isValtevikSceneFound;

	private void Awake()
	{
		SceneManager.LoadScene(1, LoadSceneMode.Additive);
		SceneManager.LoadScene(2, LoadSceneMode.Additive);
	}

	private void Update()
	{
		if (!_spaceShipControllerFound)
		{
			// Additively loaded scenes appear on a later frame, hence the polling; a
			// FirstPersonCharacter must exist by the time the spaceship does.
			SpaceshipController spaceshipController = FindObjectOfType<SpaceshipController>();
			if (spaceshipController != null)
			{
				ContextManager.Instance.JanitorStuffToActive.Add(spaceshipController.gameObject);
				ContextManager.Instance.JanitorStuffToActive.Add(FindObjectOfType<FirstPersonCharacter>().gameObject);
				_spaceShipControllerFound = true;
			}
		}

		if (!_isValtevikSceneFound && FindObjectOfType<MiniGamesManager>() != null)
		{
			_isValtevikSceneFound = true;
		}
	}
}
