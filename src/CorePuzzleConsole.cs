/*
 * Repairing the console starts the gauge mini-game, swaps its visual from stateA to stateB, and
 * repairs the linked reactor core puzzle.
 */
using UnityEngine;

public class CorePuzzleConsole : RaycastableObject
{
    public ReactorCorePuzzle corePuzzle;
    public GameObject stateA;
    public GameObject stateB;


    public override void OnRepair()
    {
        MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.Jauge;
        stateA.SetActive(false);
        stateB.SetActive(true);
        corePuzzle.Repair();
        base.OnRepair();
    }
}
