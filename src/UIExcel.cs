/*
 * Builds a grid view of LineCount UIExcelLine rows from an inactive template. The real sheet
 * refreshes from the shared cell model every FakeUpdateInterval seconds. A sheet marked IsFake is
 * instead filled once with random locked values and shown only before the cutscene ends. It
 * destroys itself once the cutscene is done, or when "Zero" is typed into cell 3,5 and Return is
 * pressed. The real sheet shows after the cutscene and also handles the janitor switch, the undo
 * button, the F1, F4 and F11 keys, and the close and send actions called from the UI.
 */
using NORSAREL.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIExcel : MonoBehaviour
{
    public int LineCount;
    public UIExcelLine ExcelLineModel;

    public Transform Content;
    public CameraShake CameraShake;

    public float FakeUpdateInterval;

    public GameObject ButtonSwitchToJanitor;
    public GameObject ButtonUndo;
    public Slider ButtonUndoSlider;

    public bool IsFake;

    private List<UIExcelLine> _loadedLines = new List<UIExcelLine>();
    private float _timerNextFakeUpdate;

    public bool IsGlitchStarted { get; set; }

    void Start()
    {
        ExcelLineModel.gameObject.SetActive(false);

        for (int i = 0; i < LineCount; i++)
        {
            LoadLine();
        }

        if (IsFake)
        {
            // Fills rows 1 to 9 and columns 1 to 5, so LineCount must be at least 10 and
            // ColumCount at least 6.
            for (int i = 1; i < 10; i++)
            {
                for (int j = 1; j < 6; j++)
                {
                    // Row plus column times a random int from 0 to 9999, since the int overload of
                    // Random.Range excludes its upper bound; row 2, column 3 with 500 gives 1502.
                    SetCellData(i, j, i + (j * UnityEngine.Random.Range(0, 10000)), true);
                    SetCellIsLocked(i, j, true);

                    // This naming lets Update find cell 3,5 as Cell3_5.
                    _loadedLines[i].GetCell(j).name = "Cell" + i + "_" + j;
                    // Standard content type lets these fields take any text, not just numbers.
                    _loadedLines[i].GetCell(j).transform.Find("CellViewFloat").GetComponent<TMP_InputField>().contentType = TMP_InputField.ContentType.Standard;
                }
            }
            // Cell 4,4 is then unlocked, set to 0, made read-only with its text cleared, and its
            // UIExcelCell component disabled.
            SetCellIsLocked(4, 4, false);
            SetCellData(4, 4, 0, false);

            _loadedLines[4].GetCell(4).transform.Find("CellViewFloat").GetComponent<TMP_InputField>().readOnly = true;
            _loadedLines[4].GetCell(4).transform.Find("CellViewFloat").GetComponent<TMP_InputField>().text = "";

            

            _loadedLines[4].GetCell(4).enabled = false;
        }

    }

    

    void Update()
    {
        // Scale is 1 when IsFake differs from IsCutsceneDone: the fake sheet before the cutscene
        // ends, the real one after it. Otherwise the sheet collapses to zero.
        transform.localScale = Vector3.one * (IsFake != ContextManager.Instance.IsCutsceneDone ? 1 : 0);

        if (IsFake == true)
        {
            // && binds tighter than ||, so a finished cutscene alone also triggers this.
            if (GameObject.Find("Cell3_5").GetComponentInChildren<TMP_InputField>().text == "Zero" && Input.GetKeyDown(KeyCode.Return) || ContextManager.Instance.IsCutsceneDone)
            {
                // Writes 666 to cell 2,3 of the shared model before the fake sheet removes itself.
                Singleton<ExcellentManager>.Instance.SetCellValue(2, 3, 666);
                Destroy(this.gameObject);
            }
            return;
        }

        ButtonSwitchToJanitor.SetActive(ContextManager.Instance.IsSinglePlayerMode);
        // The undo button appears while cell 9,1 holds 72, which ArmPlane writes when both arms
        // succeed.
        ButtonUndo.SetActive(Singleton<ExcellentManager>.Instance.GetCellValue(9, 1).Value == 72 && !IsFake);

        if (Input.GetKeyDown(KeyCode.F1))
        {
            IsGlitchStarted = !IsGlitchStarted;
        }
        if (Input.GetKeyDown(KeyCode.F11))
        {
            Singleton<ExcellentManager>.Instance.SetCellValue(9, 1, 72);
        }

        _timerNextFakeUpdate -= Time.deltaTime;
        if (_timerNextFakeUpdate < 0)
        {
            _timerNextFakeUpdate = FakeUpdateInterval;
            // Both loops start at 1 to skip the header line and the row-number cell.
            for (int i = 1; i < LineCount; i++)
            {
                for (int j = 1; j < ExcelLineModel.ColumCount; j++)
                {
                    // Inside the refresh loop, F4 registers only when its key-down frame coincides
                    // with a refresh.
                    if (i == 1 && j == 3 && Input.GetKeyDown(KeyCode.F4))
                    {
                        print("Call set");
                        Singleton<ExcellentManager>.Instance.SetCellValue(1, 3, 103, false);
                    }
                    var data = Singleton<ExcellentManager>.Instance.GetCellValue(i, j);
                    // A value of 0, including a missing cell, is skipped, so a cell set back to 0
                    // keeps its previous display.
                    if (data.Value != 0)
                    {
                        SetCellIsLocked(i, j, data.Locked);
                        SetCellData(i, j, data.Value);
                    }
                }
            }
        }
    }

    void LoadLine()
    {
        var line = Instantiate(ExcelLineModel, ExcelLineModel.transform.parent);
        // The template was deactivated in Start, so the clone's Awake runs here, hiding its own
        // templates before Init clones them.
        line.gameObject.SetActive(true);
        // The index is the count before adding, so the first line is 0 and becomes the header.
        line.Init(_loadedLines.Count);
        _loadedLines.Add(line);
    }

    UIExcelCell GetCellData(int row, int column)
    {
        return _loadedLines[row].GetCell(column);
    }

    void SetCellData(int row, int column, float value, bool isFake = false)
    {
        var cell = _loadedLines[row].GetCell(column);
        if (isFake)
        {
            cell.SetFakeData(row, column, value);
        }
        else
        {
            cell.SetValue(row, column, value);
        }
    }

    void SetCellIsLocked(int row, int column, bool isLocked)
    {
        _loadedLines[row].GetCell(column).SetCellIsLocked(row, column, isLocked);
    }

    public void CloseExcelWindow()
    {
        StartCoroutine(CloseExcelWindowRoutine());
    }

    /// <summary>
    /// Hides the content for one second, shakes the camera, and shows the content again 0.3 seconds
    /// later.
    /// </summary>
    IEnumerator CloseExcelWindowRoutine()
    {
        Content.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        CameraShake.Shake(0.15f, 0.2f);
        yield return new WaitForSeconds(0.3f);
        Content.gameObject.SetActive(true);
    }

    public void SetSendLoveCell()
    {
        // Writes 1 to cell 2,5, creating it unlocked if absent.
        Singleton<ExcellentManager>.Instance.SetCellValue(2,5, 1, false);
        CameraShake.Shake(0.3f, 1f);

    }

    public void SwitchCharacter()
    {
        ContextManager.Instance.IsJanitor = !ContextManager.Instance.IsJanitor;
    }

    public int _clickCountUndo { get; set; }
    /// <summary>
    /// Each click raises the counter and mirrors it into the slider, as a fraction of 30, and into
    /// cell 6,5. Ten clicks give a slider of about 0.333. Exactly the thirtieth click also writes
    /// 777 to cell 2,4.
    /// </summary>
    public void Undo()
    {
        
        _clickCountUndo++;
        ButtonUndoSlider.value =  _clickCountUndo / 30f;        
        Singleton<ExcellentManager>.Instance.SetCellValue(6, 5, _clickCountUndo);
        if(_clickCountUndo == 30)
        {
            Singleton<ExcellentManager>.Instance.SetCellValue(2, 4, 777);
        }
    }



}
