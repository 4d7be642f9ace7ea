/*
 * Role selection window whose Back simply hides it; Start and Update do nothing.
 */
using UnityEngine;

public class UISelectRole : UIWindow
{
    private void Start()
    {
        
    }

    private void Update()
    {

    }

    public override void Back()
    {
        Hide();
    }
}
