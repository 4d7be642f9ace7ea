/*
 * Drives the game from menu to ending. Update mirrors IsMainMenuVisible, latches F8 as a cutscene
 * skip, starts the end cutscene once when cell (2,4) reaches 777, and, after the intro on the
 * janitor or single-player side, lowers cell (1,1) by one each second. StartGame seeds the cells
 * on that same side, hides the menu and runs the intro. The intro plays chat, has the accountant
 * type into the sheet, waits for cell (2,3) to hold 666, explodes the ship and sets
 * IsCutsceneDone. The end cutscene reverses the ship, shows the ending text and quits.
 */
using System.Collections;
using NORSAREL.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMainMenu : UIWindow
{
    private bool skipCutscene;
    private float timerDown = 0;
    private bool endCutsceneStarted;
    public GameObject endingText; 
    
    public GameObject BOX;

    private void Update()
    {
        // Visibility is overwritten from ContextManager every frame, so hiding the menu means
        // changing IsMainMenuVisible.
        IsVisible = ContextManager.Instance.IsMainMenuVisible;

        if(Input.GetKeyDown(KeyCode.F8))
        {
            // The flag is never cleared, so pressing F8 once skips the guarded waits of both
            // cutscenes.
            skipCutscene = true;
        }

        if(Singleton<ExcellentManager>.Instance.GetCellValue(2, 4).Value == 777 && !endCutsceneStarted)
        {
            // The flag is set before the coroutine starts, so the coroutine launches only once
            // while the cell keeps that value.
            endCutsceneStarted = true; 
            StartCoroutine(EndCutsceneCoroutine());
        }

        if(ContextManager.Instance.IsCutsceneDone)
        {
            if(ContextManager.Instance.IsJanitor || ContextManager.Instance.IsSinglePlayerMode)
            {
                timerDown +=Time.deltaTime; 

                // Resetting to 0 drops any time past one second, so ticks come at least a second
                // apart. Seeded at 60, the cell reaches 0 after sixty ticks.
                if(timerDown >= 1)
                {
                    if(Singleton<ExcellentManager>.Instance != null)
                    {
                        Singleton<ExcellentManager>.Instance.SetCellValue(1, 1, Singleton<ExcellentManager>.Instance.GetCellValue(1, 1).Value - 1, true);
                    }

                    timerDown = 0; 
                }

            }
        }
    }

    public void OnSinglePlayerPressed()
    {
        ContextManager.Instance.IsSinglePlayerMode = true;
        StartGame();
    }

    public void OnMultiPlayerPressed()
    {
        ContextManager.Instance.UISelectRole.Show();
    }

    public void StartGame()
    {
        // Only the janitor or single-player side seeds the cells. The accountant, arriving through
        // UIConnectToJanitor, skips this block.
        if(ContextManager.Instance.IsSinglePlayerMode || ContextManager.Instance.IsJanitor)
        {
            Singleton<ExcellentManager>.Instance.SetCellValue(1, 1, 60, true);
            Singleton<ExcellentManager>.Instance.SetCellValue(2, 1, -129, true);
            Singleton<ExcellentManager>.Instance.SetCellValue(4, 1, 1001, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(4, 3, 4, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(4, 4, 22, true);
            Singleton<ExcellentManager>.Instance.SetCellValue(4, 5, -8, true);
            Singleton<ExcellentManager>.Instance.SetCellValue(8, 2, 11, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(8, 3, 107, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(8, 4, 1, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(8, 5, 107, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(6, 4, 128, false);
            Singleton<ExcellentManager>.Instance.SetCellValue(2, 4, 953, false);
        }

        // Clearing IsMainMenuVisible hides the menu on the next Update.
        ContextManager.Instance.IsMainMenuVisible = false;
        StartCoroutine(IntroCutsceneCoroutine());
    }

    public void OnExitGamePressed()
    {
        Application.Quit();
    }

    private IEnumerator IntroCutsceneCoroutine()
    {
        float temp = 0;

        // Each guarded wait is skipped once skipCutscene is set, but unguarded waits still run.
        if (!skipCutscene) { yield return new WaitForSeconds(2); }

        ContextManager.Instance.IsSpaceViewActive = false;
        if (!skipCutscene) { yield return new WaitForSeconds(1); }
        
        // The float that ShowChat returns is used as the pause before the next line.
        temp = ChatController.Instance.ShowChat("Man, this job is so boring, we're on a brand new spaceship, hardly anything to do for a space janitor.", false, "Jani1");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("It's not much better for me, I'm done with all my space accounting...", true, "Acct1");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("Hmm, I've been thinking, what happens when you divide by 0?", false, "Jani2");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("I wonder...", true, "Acct2");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        // Only the accountant, when not skipping, sees the typing animation and the green cells.
        // The cells are looked up by GameObject name, with the Image on each one's first child.
        if (ContextManager.Instance.IsAccountant && !skipCutscene)
        { 
            var input = GameObject.Find("Cell4_4").GetComponentInChildren<TMP_InputField>();
            
            SoundManager.Instance.PlaySound("keyboardLong");
            // The text is typed one character every 0.1 seconds.
            input.text = "";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            input.text = "3";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "30";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "301";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "3011";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "3011/";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "3011/0";
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }
            
            input.text = "3011/0=";

            if (!skipCutscene) { yield return new WaitForSeconds(1f); }

            GameObject.Find("Cell2_3").GetComponentInChildren<TMP_InputField>().text = "Press";
            GameObject.Find("Cell2_3").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            GameObject.Find("Cell2_4").GetComponentInChildren<TMP_InputField>().text = "Enter";
            GameObject.Find("Cell2_4").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            GameObject.Find("Cell2_5").GetComponentInChildren<TMP_InputField>().text = "To";
            GameObject.Find("Cell2_5").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            GameObject.Find("Cell3_3").GetComponentInChildren<TMP_InputField>().text = "Divide";
            GameObject.Find("Cell3_3").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            GameObject.Find("Cell3_4").GetComponentInChildren<TMP_InputField>().text = "By";
            GameObject.Find("Cell3_4").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            if (!skipCutscene) { yield return new WaitForSeconds(0.1f); }

            GameObject.Find("Cell3_5").GetComponentInChildren<TMP_InputField>().text = "Zero";
            GameObject.Find("Cell3_5").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.green;

            // BOX stays active until the end of the intro, where it is destroyed.
            BOX.SetActive(true);
        }


        if (!skipCutscene)
        { 
            // Without a skip, the intro blocks here, checking once per frame, until cell (2,3)
            // equals 666.
            while (Singleton<ExcellentManager>.Instance.GetCellValue(2, 3).Value != 666)
            {
                yield return new WaitForEndOfFrame(); 
            }
        }

        ContextManager.Instance.IsSpaceViewActive = true;
        // This wait and the 3-second one after the explosion run even when skipping.
        yield return new WaitForSeconds(0.5f);

        GameObject.Find("Ship").GetComponent<Animator>().SetTrigger("Boom");
        SoundManager.Instance.PlaySound("explosion");
        ContextManager.Instance.IsShipExploded = true;
        yield return new WaitForSeconds(3);
        SoundManager.Instance.PlaySound("Alarm");

        temp = ChatController.Instance.ShowChat("Oh, that's what happens.", true, "Acct3");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("ALL SYSTEMS ON SHIP GOT SCRAMBLED, DO SOMETHING!", false, "Jani3");
        SoundManager.Instance.PlaySound("Alarm");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("Dammit, I'm an accountant not an engineer! See what you can do yourself!", true, "Acct4");
        SoundManager.Instance.PlaySound("Alarm");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        // IsCutsceneDone starts the countdown in Update and the light changes in
        // WallLightDestroyer.
        ContextManager.Instance.IsSpaceViewActive = false;

        ContextManager.Instance.IsCutsceneDone = true;

        Destroy(BOX);

    }

    private IEnumerator EndCutsceneCoroutine()
    {
        ContextManager.Instance.IsSpaceViewActive = true;
        yield return new WaitForSeconds(2);

        // The reverse trigger plays after a fixed 2-second wait that skipping does not shorten.
        GameObject.Find("Ship").GetComponent<Animator>().SetTrigger("mooB");

        float temp = ChatController.Instance.ShowChat("Phew! We 're-paired' the broken ship's modules!", false, "Jani4");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        temp = ChatController.Instance.ShowChat("Let's not do that again", true, "Acct5");
        if (!skipCutscene) { yield return new WaitForSeconds(temp); }

        // The last line is not waited on, so the ending text appears at once and the app quits 10
        // seconds later.
        temp = ChatController.Instance.ShowChat("Agreed", false, "Jani5");

        endingText.SetActive(true); 

        yield return new WaitForSeconds(10);
        Application.Quit();


    }

}
