/*
 * Each frame, syncs every object tagged EnergyJauge with the value stored at its Row and Column in
 * the shared cell model, truncated to an int. It also counts the gauges sitting exactly on their
 * good value. When that count is three, it turns itself green, ends the current mini-game and
 * plays SUCCESS. Awake publishes it as Instance.
 */
using UnityEngine;
using NORSAREL.Utils;

public class EnergyCore : MonoBehaviour
{
    public static EnergyCore Instance { get; set; }

    void Awake()
    {
        EnergyCore.Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        int goodCount = 0;
        foreach (GameObject jauge in GameObject.FindGameObjectsWithTag("EnergyJauge"))
        {
            int valLocalModel = (int)Singleton<ExcellentManager>.Instance.GetCellValue(jauge.GetComponent<EnergyJauge>().Row, jauge.GetComponent<EnergyJauge>().Column).Value;
            if (jauge.GetComponent<EnergyJauge>().GetCurrentValue() != valLocalModel)
            {
                jauge.GetComponent<EnergyJauge>().SetValue(valLocalModel);
            }

            if (jauge.GetComponent<EnergyJauge>().IsGoodValue())
            {
                goodCount++;
            }
        }

        // Requires exactly three; the success actions repeat on every frame while the condition
        // holds.
        if (goodCount == 3)
        {
            GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.None;
            SoundManager.Instance.PlaySound("SUCCESS", 1f);
        }
    }
}
