using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's 30-second countdown. At zero the game speeds up; in gun mode the boss comes instead
/// of the banner, and the countdown waits for its defeat.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer timerInstance;

    public Text countdown;
    public float timeLeft = 30f;
    /// <summary>
    /// Paused until a run starts.
    /// </summary>
    public bool timePaused = true;
    /// <summary>
    /// How many bosses this run has brought; BossScript picks its attack by it.
    /// </summary>
    public int bosscount = 0;

    void Start()
    {
        timerInstance = this;
    }

    void Update()
    {
        if (timePaused)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            // Every 30 seconds the movements in space become stronger and faster.
            timeLeft = 30f;
            PlayerController.pcInstance.timeScale += 0.1f;

            if (PlayerController.pcInstance.gameMode == 3)
            {
                bosscount++;
                timePaused = true;
                PlayerController.pcInstance.SpawnBoss();
            }
            else
            {
                PlayerController.pcInstance.StartCoroutine("timeUp");
            }
        }
        countdown.text = Mathf.CeilToInt(timeLeft).ToString();
    }
}
