/*
 * Animation event hook that deactivates the credits screen through CreditsHandler.Instance.
 */
using UnityEngine;

public class CreditsPanelAnimationEvents : MonoBehaviour 
{	
	public void MenuFlyingCompleted()
	{
		CreditsHandler.Instance.CloseFinished();
	}
}
