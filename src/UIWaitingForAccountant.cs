/*
 * Showing the window starts a server session with no address. Once ExcellentManager reports Ready,
 * the window hides itself, marks the player as janitor and starts the game, which seeds the cells.
 */
using NORSAREL.Utils;

public class UIWaitingForAccountant : UIWindow
{
    protected override void OnShow()
    {
        Singleton<ExcellentManager>.Instance.StartSession(ExcellentManager.ConnectionMode.Server, "");
    }

    void Update()
    {
        if(IsVisible && Singleton<ExcellentManager>.Instance.Ready())
        {
            Hide();
            ContextManager.Instance.IsJanitor = true; 
            ContextManager.Instance.UIMainMenu.StartGame();
        }
    }
}
