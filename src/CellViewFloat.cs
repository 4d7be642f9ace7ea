/*
 * Holds the input field that UIExcelCell uses to show and edit numeric values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellViewFloat : MonoBehaviour
{
    public TMP_InputField InputFieldValue;
}
