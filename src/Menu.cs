using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The title and the panels around a run: the mode buttons, pause, game over, continue, the shop's
/// confirmation and warning, the spare parts label and the sound button.
/// </summary>
public class Menu : MonoBehaviour
{
    public static Menu menuInstance;

    public GameObject menuPanel;
    public GameObject pausedPanel;
    public GameObject gameOverPanel;
    public GameObject continuePanel;
    public GameObject buyConfirmPanel;
    public GameObject warningPanel;

    public Text confirmText;
    public Text warningText;
    public Text sparePartsAmount;

    /// <summary>
    /// 1, or 0 while paused; PauseScript sets it.
    /// </summary>
    public float timeScale = 1f;

    void Start()
    {
        menuInstance = this;
        sparePartsAmount.text = "Spare Parts : " + PlayerPrefs.GetInt("spareparts", 0);
    }

    void Update()
    {
        // PlayerController copies its own timeScale to the engine at every physics step, so the
        // pause is applied on top of it here.
        Time.timeScale = PlayerController.pcInstance.timeScale * timeScale;
    }

    public void BuyConfirm(string message)
    {
        confirmText.text = message;
        buyConfirmPanel.SetActive(true);
    }

    public void showWarningWithMessage(string message)
    {
        warningText.text = message;
        warningPanel.SetActive(true);
    }

    public IEnumerator DelayWait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// The title's mode buttons: 1 Equation Builder, 2 Simple, 3 Gun.
    /// </summary>
    public void StartGame(int mode)
    {
        menuPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        continuePanel.SetActive(false);

        PlayerController player = PlayerController.pcInstance;
        player.gameMode = mode;
        player.gameObject.SetActive(true);
        // The shake copies and the background's shake animation are left over from the last run.
        player.DestroyBGList();
        player.bg.GetComponent<Animator>().enabled = false;
        player.StartCoroutine("NewGame");
    }

    /// <summary>
    /// The continue panel's button, shown after a finished ad.
    /// </summary>
    public void Continue()
    {
        continuePanel.SetActive(false);
        PlayerController.pcInstance.ContinueAfterAd();
    }

    /// <summary>
    /// The game over panel's home button: mode 0 is the title, where nothing is played.
    /// </summary>
    public void BackToMenu()
    {
        PlayerController.pcInstance.gameMode = 0;
        menuPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        continuePanel.SetActive(false);
        PlayerController.pcInstance.gameObject.SetActive(false);
        Timer.timerInstance.timePaused = true;
        SpawnObj.soInstance.StartCoroutine("destroyAll");
        sparePartsAmount.text = "Spare Parts : " + PlayerPrefs.GetInt("spareparts", 0);
    }

    /// <summary>
    /// Flips the "sounds" preference that AudioManagerScript reads at start, and the listener with it.
    /// </summary>
    public void ToggleSound()
    {
        if (PlayerPrefs.GetInt("sounds", 1) == 1)
        {
            PlayerPrefs.SetInt("sounds", 0);
            AudioManagerScript.audioScript.AudioControl(true, 0f);
        }
        else
        {
            PlayerPrefs.SetInt("sounds", 1);
            AudioManagerScript.audioScript.AudioControl(false, 1f);
        }
    }
}
