/*
 * Pauses or resumes the game each time its sprite is clicked. A click swaps the button sprite,
 * shows or hides the menu's paused panel, sets the menu's time scale to 0 or 1, and pauses or
 * resumes the background music.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {

    bool isPaused;
    public Sprite unpause;
    public Sprite pause;
    public SpriteRenderer spriteRenderer;
    public static PauseScript pauseScript;
    // Use this for initialization
    void Start () {
        pauseScript = this;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = pause;
    }
	
	/// <summary>
	/// isPaused starts false, so the first click pauses and each later click flips back.
	/// </summary>
	void OnMouseDown () {
        if (isPaused)
        {
            Menu.menuInstance.pausedPanel.SetActive(false);
            spriteRenderer.sprite = pause;
            Menu.menuInstance.timeScale = 1;
            isPaused = !isPaused;
            AudioManagerScript.audioScript.s_BGM.UnPause();
        }
        else
        {
            AudioManagerScript.audioScript.s_BGM.Pause();
            Menu.menuInstance.pausedPanel.SetActive(true);
            spriteRenderer.sprite = unpause;
            Menu.menuInstance.timeScale = 0;
            isPaused = !isPaused;
        }
    }

    
}
