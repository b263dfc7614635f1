/*
 * Static helpers that show localized dialogs through DialogManager and act on the player's answer
 * in the callback. Select dialogs pass a bool that is true when the player confirms, while submit
 * dialogs only inform, so their callbacks are empty. A confirmed answer leads to a Google Play
 * sign-in, a premium purchase, or a quality change with a scene reload. Purchase, restore and
 * error paths also log an analytics event.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class DialogFactory {

    public delegate void Unlock();
    /// <summary>
    /// Raised from TrainingPremium's callback after either answer.
    /// </summary>
    public static event Unlock OnTrainingDialogDismiss;

    public static void SocialConnectivity()
    {
        // Padded with spaces because it is joined between the two localized message halves.
        string platform = " Google Play Games ";

        DialogManager.Instance.ShowSelectDialog(LanguageManager.Instance.GetText("dialog_social_title"), LanguageManager.Instance.GetText("dialog_social_message1") + platform + LanguageManager.Instance.GetText("dialog_social_message2"), (result) =>
            {
				if(result)
				{
                    GameManager.Instance.SocialAuthenticate();
                }
            });
    }

    public static void OnlineConnectivity()
    {
        DialogManager.Instance.ShowSubmitDialog(LanguageManager.Instance.GetText("dialog_online_title"), LanguageManager.Instance.GetText("dialog_online_message"), (result) =>
            {
                
            });
    }

    public static void SupportPremium()
    {
        DialogManager.Instance.ShowSelectDialog(LanguageManager.Instance.GetText("dialog_support_title"), LanguageManager.Instance.GetText("dialog_support_message"), (result) =>
            {
                if(result)
                {
					Analytics.CustomEvent("Premium Ad", new Dictionary<string, object> { { "val", 1 } });
                    PurchasesManager.Instance.PurchaseItem("premium_version");
                }
            });
    }


    public static void TrainingPremium()
    {
		DialogManager.Instance.ShowSelectDialog(LanguageManager.Instance.GetText("dialog_premium_title"), LanguageManager.Instance.GetText("dialog_premium_message"), (result) =>
            {
                if(result)
				{          
					Analytics.CustomEvent("Training Premium", new Dictionary<string, object> { { "val", 1 } });
                    PurchasesManager.Instance.PurchaseItem("premium_version");   
                }

                // Runs for both answers, after any purchase request has been started.
                if(OnTrainingDialogDismiss != null)
                    OnTrainingDialogDismiss();
            });
    }

    public static void QualitySettings()
	{
		DialogManager.Instance.ShowSelectDialog(LanguageManager.Instance.GetText("dialog_quality_title"), LanguageManager.Instance.GetText("dialog_quality_message")   , (result) =>
			{
                // Stored before the answer is checked, so the dialog counts as shown even when
                // declined.
                PlayerPrefs.SetInt("LowQualityDialogShown",1);

				if(result)
				{                    
					Analytics.CustomEvent("Toggle Quality", new Dictionary<string, object> { { "high", 0 } });
					// Confirming sets HighSettings to 0 and reloads the scene for the current
					// mode; any other mode stores the setting without a reload.
					PlayerPrefs.SetInt("HighSettings",0);

					if(GameManager.Instance.GameMode == GameManager.GameType.GAME)
                    {
						SceneManager.LoadScene("Game");
					}
					else if(GameManager.Instance.GameMode == GameManager.GameType.TRAINING)
					{
						SceneManager.LoadScene("Training");
					}
				}
			});
	}

    public static void RestoreError()
    {
        Analytics.CustomEvent("IAB Not Inited", new Dictionary<string, object> { { "message", "Not inited" } });
		DialogManager.Instance.ShowSubmitDialog("Store connection", "The store can't be reached, try again later", (result) =>
			{
                
			});
    }

	public static void RestoreSucceeded()
	{
        Analytics.CustomEvent("Restore Succeeded", new Dictionary<string, object> { { "message", "Restore succeeded" } });
        DialogManager.Instance.ShowSubmitDialog("Restore purchases", "Your purchases have been succesfully restored", (result) =>
			{

			});
	}

    public static void PurchaseError(string errorMessage)
    {
        // The event name is the localized purchase-title string, so it varies with the player's
        // language; the raw error text goes into both the event and the dialog.
        Analytics.CustomEvent(LanguageManager.Instance.GetText("dialog_purchase_title"), new Dictionary<string, object> { { "message", errorMessage } });

        DialogManager.Instance.ShowSubmitDialog("Purchase failed", errorMessage, (result) =>
            {

            });
    }
}
