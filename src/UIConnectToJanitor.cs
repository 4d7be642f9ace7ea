/*
 * Starts a client session to the typed address. Once ExcellentManager reports Ready while the
 * window is shown, it hides itself, marks the player as not the janitor and starts the game.
 */
using TMPro;
using UnityEngine.SceneManagement;
using NORSAREL.Utils;

public class UIConnectToJanitor : UIWindow
{
    public TMP_InputField InputFieldIP;

    public void ValidateIP()
    {
        Singleton<ExcellentManager>.Instance.StartSession(ExcellentManager.ConnectionMode.Client, InputFieldIP.text);
    }

    private void Update()
    {
        if(IsVisible && Singleton<ExcellentManager>.Instance.Ready())
        {
            Hide();
            ContextManager.Instance.IsJanitor = false;
            ContextManager.Instance.UIMainMenu.StartGame();
        }
    }
}
