/*
 * Repairing the breaker starts the fuse mini-game and opens the door at index 3.
 */
using UnityEngine;

public class BreakerPuzzle : RaycastableObject
{
    public override void OnRepair()
    {
        MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.Fusible;
        SpaceshipController.Instance.OpenDoor(3);
    }
}
