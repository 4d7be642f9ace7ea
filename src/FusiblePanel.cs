/*
 * Sums the values of plugged fuses. While the fuse mini-game is active, it writes the sum to
 * spreadsheet cell (6, 1) every frame and ends the mini-game with a success sound once the sum
 * equals TargetValue. Instance is the most recently awakened panel.
 */
using NORSAREL.Utils;
using UnityEngine;

public class FusiblePanel : MonoBehaviour
{

    private static FusiblePanel _instance;
    /// <summary>
    /// This is compared with float equality: for example, four sockets of 3 reach 12 exactly, but
    /// sums that are not exact never match.
    /// </summary>
    public float TargetValue = 12;
    private float _sumValues;

    public static FusiblePanel Instance
    {
        get => _instance;
        set => _instance = value;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Update()
    {
        if (MiniGamesManager.Instance.CurrentMiniGame == CurrentMiniGame.Fusible)
        {
            Singleton<ExcellentManager>.Instance.SetCellValue(6, 1, _sumValues);
            if (_sumValues == TargetValue)
            {
                MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.None;
                SoundManager.Instance.PlaySound("SUCCESS", 1f);
            }
        }
    }

    public void AddValue(float value)
    {
        SoundManager.Instance.PlaySound("fuse", 1f);
        _sumValues += value;
        _checkWin();
    }

    public void RemoveValue(float value)
    {
        SoundManager.Instance.PlaySound("unfuse", 1f);
        _sumValues -= value;
        _checkWin();
    }

    private void _checkWin()
    {
        if(_sumValues == TargetValue)
        {
            Debug.Log("YOU WIN");
        }
    }
}
