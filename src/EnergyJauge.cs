/*
 * A bar whose Y scale shows an integer within JaugeRange, running from _minHeight at the low bound
 * to _minHeight plus _maxHeight at the high bound. SetValue stores the value and rescales,
 * clamping it into the range first, so GetCurrentValue returns the clamped value. IsGoodValue
 * compares exactly with GoodValue. Lock and Unlock only recolour the children red or green and
 * toggle the flag that isUnlocked returns.
 */
using UnityEngine;

public class EnergyJauge : MonoBehaviour
{
    public int[] JaugeRange = new int[2] { 0, 100 };
    public int GoodValue = 50;
    /// <summary>
    /// Drawn by Start before any SetValue call arrives.
    /// </summary>
    private int _currentValue = 30;

    public int Row;
    public int Column;
    private bool _unlocked;

    private float _minHeight = 0.05f;
    private float _maxHeight = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        // Integer difference times a float height: with the defaults 0..100 and 30, percent is
        // 30*1.5/100 = 0.45, giving a Y scale of 0.5. Equal bounds make this 0/0, which is NaN.
        float percent = ((_currentValue - JaugeRange[0]) * _maxHeight) / (JaugeRange[1] - JaugeRange[0]);

        transform.localScale = new Vector3(transform.localScale.x, _minHeight + percent, transform.localScale.z);

        foreach (Transform child in transform)
        {
            child.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
        }
    }

    public void SetValue(int value)
    {
        _currentValue = value;
        ChangeScale();
    }

    void ChangeScale()
    {
        // Clamping branches: 130 is stored as 100 and drawn at 1.55, and -5 is stored as 0 and
        // drawn at 0.05.
        if (_currentValue >= JaugeRange[0] && _currentValue <= JaugeRange[1])
        {
            float percent = ((_currentValue - JaugeRange[0]) * _maxHeight) / (JaugeRange[1] - JaugeRange[0]);

            transform.localScale = new Vector3(transform.localScale.x, _minHeight + percent, transform.localScale.z);
        }
        else if (_currentValue > JaugeRange[1])
        {
            _currentValue = JaugeRange[1];
            float percent = ((_currentValue - JaugeRange[0]) * _maxHeight) / (JaugeRange[1] - JaugeRange[0]);

            transform.localScale = new Vector3(transform.localScale.x, _minHeight + percent, transform.localScale.z);
        }
        else if (_currentValue < JaugeRange[0])
        {
            _currentValue = JaugeRange[0];
            float percent = ((_currentValue - JaugeRange[0]) * _maxHeight) / (JaugeRange[1] - JaugeRange[0]);

            transform.localScale = new Vector3(transform.localScale.x, _minHeight + percent, transform.localScale.z);
        }
    }

    public int GetCurrentValue()
    {
        return _currentValue;
    }

    public bool IsGoodValue()
    {
        return _currentValue == GoodValue;
    }

    public void Unlock()
    {
        _unlocked = true;
        foreach (Transform child in transform)
        {
            child.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
        }
    }

    public void Lock()
    {
        _unlocked = false;
        foreach (Transform child in transform)
        {
            child.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
        }
    }

    public bool isUnlocked()
    {
        return _unlocked;
    }
}
