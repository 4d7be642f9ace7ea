/*
 * Keeps the two ArmMove objects named LeftArm and RightArm aimed at angles read from row 8,
 * columns 2 to 5, of the shared cell model, each taken modulo 360. Start applies the initial
 * angles. Update re-applies them when the whole-degree part of any angle differs from the last one
 * applied. When both arms report IsArmSuccess, it ends the current mini-game, writes 72 to cell
 * 9,1 and plays SUCCESS. Awake publishes the component as the static Instance.
 */
using UnityEngine;
using NORSAREL.Utils;

public class ArmPlane : MonoBehaviour
{
    private float _currRotationLeftX = 0;
    private float _currRotationLeftY = 0;
    private float _currRotationRightX = 0;
    private float _currRotationRightY = 0;

    public float RotationLeftX
    {
        get
        {
            // C# % keeps the sign of the dividend, so 370 gives 10 and -370 gives -10; a missing
            // cell reads as 0.
            return Singleton<ExcellentManager>.Instance.GetCellValue(8, 2).Value % 360;
        }
    }
    public float RotationLeftY
    {
        get
        {
            return Singleton<ExcellentManager>.Instance.GetCellValue(8, 3).Value % 360;
        }
    }
    public float RotationRightX
    {
        get
        {
            return Singleton<ExcellentManager>.Instance.GetCellValue(8, 4).Value % 360;
        }
    }
    public float RotationRightY
    {
        get
        {
            return Singleton<ExcellentManager>.Instance.GetCellValue(8, 5).Value % 360;
        }
    }

    ArmMove leftArm;
    ArmMove rightArm;

    public static ArmPlane Instance { get; set; }

    void Awake()
    {
        ArmPlane.Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        leftArm = GameObject.Find("LeftArm").GetComponent<ArmMove>();
        _currRotationLeftX = RotationLeftX;
        _currRotationLeftY = RotationLeftY;
        leftArm.Rotate(RotationLeftX, RotationLeftY);

        rightArm = GameObject.Find("RightArm").GetComponent<ArmMove>();
        _currRotationRightX = RotationRightX;
        _currRotationRightY = RotationRightY;
        rightArm.Rotate(RotationRightX, RotationRightY);
    }

    // Update is called once per frame
    void Update()
    {

        // Compared as truncated ints to match Rotate, so 10.2 and 10.8 count as equal and cause no
        // re-rotation.
        if ((int)_currRotationLeftX != (int)RotationLeftX || (int)_currRotationLeftY != (int)RotationLeftY)
        {
            leftArm.Rotate(RotationLeftX, RotationLeftY);
            _currRotationLeftX = RotationLeftX;
            _currRotationLeftY = RotationLeftY;
        }

        if ((int)_currRotationRightX != (int)RotationRightX || (int)_currRotationRightY != (int)RotationRightY)
        {
            rightArm.Rotate(RotationRightX, RotationRightY);
            _currRotationRightX = RotationRightX;
            _currRotationRightY = RotationRightY;
        }

        // The shown ArmMove sets IsArmSuccess but never clears it, so once both arms succeed this
        // block runs again on every later frame.
        if (leftArm.IsArmSuccess && rightArm.IsArmSuccess)
        {
            MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.None;
            Singleton<ExcellentManager>.Instance.SetCellValue(9, 1, 72);
            SoundManager.Instance.PlaySound("SUCCESS", 1f);
        }
    }
}
