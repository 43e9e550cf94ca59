/*
 * Offers a rewarded Unity Ads video only while the player controller still has its retry and an ad
 * is ready. Then it acts on the result. One path swaps the game-over panel for the continue panel.
 * The other adds 100 spare parts to the stored total and refreshes the menu's count. Skipped or
 * failed ads are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PlayAd : MonoBehaviour
{
    public void ShowAd()
    {
        if (PlayerController.pcInstance.retryAvailable)
        {
            if (Advertisement.IsReady())
            {
                //for reward video ads
                Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = AdResult });
            }
        }
        else { return; }

    }

    /// <summary>
    /// Callback for ShowAd; only a finished ad reopens play through the continue panel.
    /// </summary>
    void AdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Menu.menuInstance.continuePanel.SetActive(true);
                Menu.menuInstance.gameOverPanel.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("AdSkipped");
                break;
            case ShowResult.Failed:
                Debug.Log("FailedAdLaunch");
                break;
        }
    }

    public void ShowAdSpareParts()
    {
        if (PlayerController.pcInstance.retryAvailable)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = AdResult2 });
            }
        }
        else { return; }
    }

    void AdResult2(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // The stored total defaults to 0 when absent, so 250 becomes 350 and a first
                // reward gives 100.
                int nows = PlayerPrefs.GetInt("spareparts", 0) + 100;
                PlayerPrefs.SetInt("spareparts", nows);
                Menu.menuInstance.sparePartsAmount.text = "Spare Parts : " + nows;
                break;
            case ShowResult.Skipped:
                Debug.Log("AdSkipped");
                break;
            case ShowResult.Failed:
                Debug.Log("FailedAdLaunch");
                break;
        }
    }


}
