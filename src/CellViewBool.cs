/*
 * Holds a dropdown reference for a cell that shows a boolean value.
 */
using TMPro;
using UnityEngine;

public class CellViewBool : MonoBehaviour {
    
    [SerializeField]
    public TMP_Dropdown DropdownValue;
    
}
