/*
 * Holds which mini-game is current and, each frame, shows only that game's object, and only when
 * the context marks the player as janitor. F5, F6 and F7 force the gauge, fuse and arm games.
 */
using UnityEngine;

public enum CurrentMiniGame
{
    Jauge,
    Fusible,
    Arm,
    None
}

public class MiniGamesManager : MonoBehaviour
{
    private static MiniGamesManager _instance;
    public GameObject JaugeGame;
    public GameObject FusibleGame;
    public GameObject ArmGame;
    
    public static MiniGamesManager Instance { get => _instance; private set => _instance = value; }
    /// <summary>
    /// Starts at None, so no game object is shown until a console or a key sets a game.
    /// </summary>
    public CurrentMiniGame CurrentMiniGame { get; set; } = CurrentMiniGame.None;

    private void Awake()
    {
        _instance = this;
    }

    private void Update()
    {
        // Without a ContextManager, the game objects keep whatever active state they had.
        if (ContextManager.Instance != null)
        {
            JaugeGame.SetActive(CurrentMiniGame == CurrentMiniGame.Jauge && ContextManager.Instance.IsJanitor);
            FusibleGame.SetActive(CurrentMiniGame == CurrentMiniGame.Fusible && ContextManager.Instance.IsJanitor);
            ArmGame.SetActive(CurrentMiniGame == CurrentMiniGame.Arm && ContextManager.Instance.IsJanitor);
        }


        if (Input.GetKeyDown(KeyCode.F5))
        {
            CurrentMiniGame = CurrentMiniGame.Jauge;
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            CurrentMiniGame = CurrentMiniGame.Fusible;
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            CurrentMiniGame = CurrentMiniGame.Arm;
        }
    }
}
