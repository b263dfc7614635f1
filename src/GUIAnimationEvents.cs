/*
 * Receives animation events and raises them again as static events, so any script can subscribe
 * without a reference to the animated object. The null checks skip raising when nobody listens.
 */
using UnityEngine;

public class GUIAnimationEvents : MonoBehaviour {

    public delegate void AnimationEvent();
    public static event AnimationEvent OverlayShowCompleted;
    public static event AnimationEvent MenuFlyingCompleted;
	
	public void OverlayShow()
	{
        if(OverlayShowCompleted != null)
            OverlayShowCompleted();
	}

    public void MenuFlying()
    {
        if(MenuFlyingCompleted != null)
            MenuFlyingCompleted();
    }
}
