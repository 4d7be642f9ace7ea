/*
 * Repairing this console starts the arm mini-game; until then, looking at it shows a
 * reach-and-reconnect prompt.
 */
using UnityEngine;

public class ArmConsole : RaycastableObject
{
    private bool enteredGame;

    public override void IsLookingAt()
    {
        base.m_isBeingLookedAt = true;
        // The prompt goes blank once the console has been repaired.
        SpaceshipController.Instance.InteractionLabel.text = enteredGame ? "" : "Press R to use Reach and Reconnect module";
    }

    public override void OnRepair()
    {
        enteredGame = true;
        MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.Arm;
    }
}
