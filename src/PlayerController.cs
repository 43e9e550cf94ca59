/*
 * Drives the player ship in an arithmetic game where digits and operators fall and must be caught
 * to build a number equal to a random goal. The ship moves by touch drag or the horizontal axis
 * and is clamped to the screen. Each trigger collision becomes a digit or an operator for one of
 * two modes: an expression mode (game modes 1 and 3) or a running-total mode (game mode 2).
 * Reaching the goal raises score, level and goal range, speeds up spawning, saves the best score
 * and spare parts to PlayerPrefs, and resets the shared 30-second timer. Obstacles cost hearts,
 * and much of the state is static and shared through pcInstance, so NewGame resets it all before
 * each run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// 1 and 3 use endlessMode and 2 uses autoAddMode; only 3 lets taps fire bullets, and any other
    /// value just logs on collision.
    /// </summary>
    public int gameMode;
    public float speed = 1.5f;
    public float timeScale = 1f;
    /// <summary>
    /// Static so it outlives a run; NewGame sets it to 3 and each obstacle hit removes one.
    /// </summary>
    public static int hitPoints = 3;
    private string operation = string.Empty;
    /// <summary>
    /// Left operand in endlessMode; after each result it holds that result so the next expression
    /// chains from it.
    /// </summary>
    public static int leftNum = 0;
    public int score = 0;
    /// <summary>
    /// In endlessMode it is zeroed every call and holds a result only in the call that finishes an
    /// expression; in autoAddMode it is the running total.
    /// </summary>
    public static int ans = 0;
    public int goal = 0;
    static int computedVal = 0;
    private static int temp = 0;
    /// <summary>
    /// Most digits the left operand keeps; getVal drops older digits beyond this count.
    /// </summary>
    public static int maxNumDigit = 2;
    /// <summary>
    /// Goals are drawn with integer Random.Range, which excludes the maximum, so level 1 draws 1 to
    /// 19 and level 2, after both bounds rise by 20, draws 21 to 39.
    /// </summary>
    static int maxRange = 20;
    static int minRange = 1;
    static int newGoal = 0;
    static int num = 0;
    public int level = 1;
    private float spawnSpeed;
    private string tempNum = string.Empty;
    private string symbol = string.Empty;

    // the game phase
    private bool phase1 = true;
    private bool phase2 = false;
    private bool phase3 = false;

    // text for score/goal
    public Text ScoreText;
    public Text GameText;
    public Text GoalText;
    public Text HighScore;

    // animations for explosion and "EARTH HIT"
    public GameObject explosionAnimation;

    //level text animation
    public bool retryAvailable = true;

    public GameObject rsLevelAnimation;
    public Text rsLevelText;

    public GameObject lsLevelAnimation;
    public Text lsLevelText;

    private GameObject[] gameObjects;

    public GameObject bg;
    public GameObject heart1, heart2, heart3;
    public GameObject bullet;

    bool flicker = false;

    public GameObject boss;

    public RuntimeAnimatorController design1, design2, design3;

    /// <summary>
    /// Shake-effect copies of bg made by ShakeAnim, kept so DestroyBGList can remove them.
    /// </summary>
    List<GameObject> _bgList;

    private Component boxCollider;
    private Component spriteRenderer;

    public static PlayerController pcInstance;
    private int numOfSpeedups = 0;

    /// <summary>
    /// Blocks bullet taps while the ship is dead or flickering after a continue.
    /// </summary>
    private bool disableBulletAndTap = false;

    // Use this for initialization
    void Start()
    {
        // The instance is registered before the object hides itself, so other scripts can still
        // reach it through pcInstance while it is inactive.
        pcInstance = this;
        this.gameObject.SetActive(false);
        _bgList = new List<GameObject>();
    }

    /// <summary>
    /// Resets every piece of run state, including the static fields, restarts spawning and the
    /// timer, and applies the saved ship design.
    /// </summary>
    void NewGame()
    {
        //clear all falling objects
        gameObjects = GameObject.FindGameObjectsWithTag("DestroyOnNewGame");
        for (var i = 0; i < gameObjects.Length; i++)
        {
            Destroy(gameObjects[i]);
        }

        levelAnimate("Level 1");

        // reset the bosses
        try
        {
            // BossScript.bossscript may not exist yet; any exception is logged and the reset
            // carries on.
            BossScript.bossscript.destroyAll();
        }
        catch { Debug.Log("no boss instance"); }

        // The spawner's coroutines are started by name, and its delay is set back to 3 seconds
        // before spawning resumes.
        SpawnObj.soInstance.StartCoroutine("destroyAll");
        SpawnObj.soInstance.consecutiveObjDelay = 3f;
        SpawnObj.soInstance.StartCoroutine("instantiate");

        numOfSpeedups = 0;

        Timer.timerInstance.timeLeft = 30f;
        Timer.timerInstance.countdown.text = "30";

        // Undoes the game-over state, where the collider stopped being a trigger and the sprite
        // was hidden.
        GetComponent<PolygonCollider2D>().isTrigger = true;
        GetComponent<SpriteRenderer>().enabled = true;

        //set the spaceship chosen in shop panel
        int n = PlayerPrefs.GetInt("currentship", 1);
        // The shop's saved choice, default 1, picks the animator and scale; a value outside 1 to 3
        // keeps the previous design.
        if (n == 1)
        {
            GetComponent<Animator>().runtimeAnimatorController = design1;
            gameObject.transform.localScale = new Vector3(0.25f, 0.25f, 0f);
        }
        else if (n == 2)
        {
            GetComponent<Animator>().runtimeAnimatorController = design2;
            gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0f);
        }
        else if (n == 3)
        {
            GetComponent<Animator>().runtimeAnimatorController = design3;
            gameObject.transform.localScale = new Vector3(0.46f, 0.46f, 0f);
        }

        transform.position = new Vector3(0, -4.2f, 0);
        hitPoints = 3;
        
        heart1.GetComponent<SpriteRenderer>().enabled = true;
        heart2.GetComponent<SpriteRenderer>().enabled = true;
        heart3.GetComponent<SpriteRenderer>().enabled = true;

        score = 0;
        ScoreText.text = "SCORE: 0";

        maxRange = 20;
        minRange = 1;
        // First goal is 1 to 19.
        goal = Random.Range(minRange, maxRange);
        GoalText.text = "GOAL: " + goal.ToString();

        speed = 1.5f;

        GameText.text = "0";
        leftNum = 0;
        ans = 0;
        computedVal = 0;
        temp = 0;
        newGoal = 0;
        timeScale = 1f;

        operation = string.Empty;
        tempNum = string.Empty;
        symbol = string.Empty;
        phase1 = true;
        phase2 = false;
        phase3 = false;

        level = 1;
        Timer.timerInstance.timePaused = false;
        disableBulletAndTap = false;
        retryAvailable = true;

        Timer.timerInstance.bosscount = 0;

        
            // Each mode shows its own best score key; an unknown mode only logs.
            if (gameMode == 1)
            {
                //1 --> endless
                HighScore.text = "BEST: " + PlayerPrefs.GetInt("HighScore_1", 0).ToString();
            }
            else if (gameMode == 2)
            {
                //2 --> autoAddMode
                HighScore.text = "BEST: " + PlayerPrefs.GetInt("HighScore_2", 0).ToString();
            }
            else if (gameMode == 3)
            {
                //3 --> endless
                HighScore.text = "BEST: " + PlayerPrefs.GetInt("HighScore_3", 0).ToString();
            }
            else
            {
                Debug.Log("Something went wrong: GameMode=" + gameMode);
            }

        
    }

    void FixedUpdate()
    {
        // Time.timeScale follows this field each physics step.
        Time.timeScale = timeScale;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                // A drag moves the ship by 1.1 times the finger's x delta scaled by the step time.
                transform.Translate(Time.deltaTime * 1.100f * touchDeltaPosition.x, 0, 0);
            }
        }

        // Axis input is added directly each step without time scaling.
        transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, 0);

        // Constrain player to viewport
        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
        // Clamping in viewport space, 0 to 1, keeps the ship's centre on screen at any resolution.
        viewportPosition.x = Mathf.Clamp01(viewportPosition.x);
        transform.position = Camera.main.ViewportToWorldPoint(viewportPosition);
    }

    void ShakeAnim()
    {
        // Leaves a copy of bg at the ship's position and records it for DestroyBGList.
        GameObject temp = Instantiate(bg);
        temp.transform.position = transform.position;
        _bgList.Add(temp);
    }

    public void DestroyBGList()
    {
        foreach (GameObject destroyOb in _bgList)
        {
            Destroy(destroyOb);
        }
    }


    void OnTriggerEnter2D(Collider2D col)
    {

        // Both are cleared first, so each collision carries either one digit (symbol empty) or one
        // operator (num 0), which the mode methods use to tell them apart.
        num = 0;
        symbol = string.Empty;

        if (col.gameObject.name == "obstacle")
        {
            // An obstacle plays the damage sound, starts the screen shake and costs one heart; it
            // never reaches the mode logic.
            AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.takeDamage, 1f);

            //shake the screen
            bg.GetComponent<Animator>().enabled = true;
            ShakeAnim();
                   
            //menuscript handles the enabling

            //lose a heart
            hitPoints--;

            //hide the hearts
            if (hitPoints == 2)
            {
                // Hearts vanish from the right: 2 left hides heart3, 1 hides heart2 and 0 hides
                // heart1.
                heart3.GetComponent<SpriteRenderer>().enabled = false;
            }
            else if (hitPoints == 1)
            {
                heart2.GetComponent<SpriteRenderer>().enabled = false;
            }
            else if (hitPoints == 0)
            {
                heart1.GetComponent<SpriteRenderer>().enabled = false;
            }


            //handle gg stuff
            if (hitPoints == 0)
            {
                // At zero hearts the run stops: taps are blocked, the best score is saved, the
                // timer pauses, an explosion plays at the ship and Menu's DelayWait runs for 1
                // second.
                disableBulletAndTap = true;
                CheckForHighscore(score);
                Timer.timerInstance.timePaused = true;

                GameObject hit = Instantiate(explosionAnimation);
                hit.transform.localScale = new Vector3(4f, 4f, 1f);
                hit.transform.position = transform.position;
                

                Menu.menuInstance.StartCoroutine(Menu.menuInstance.DelayWait(1f));

                // The ship is hidden and its collider stops being a trigger; NewGame or flickering
                // after a continue set it back.
                GetComponent<PolygonCollider2D>().isTrigger = false;
                GetComponent<SpriteRenderer>().enabled = false;
            }

            return;
        }

        // Spawned objects are matched by instance name including Unity's "(Clone)" suffix; digits
        // set num 1 to 9 and operators set symbol.
        if (col.gameObject.name == "falling_object_1(Clone)")
        {
            num = 1;
        }
        else if (col.gameObject.name == "falling_object_2(Clone)")
        {
            num = 2;
        }
        else if (col.gameObject.name == "falling_object_3(Clone)")
        {
            num = 3;
        }
        else if (col.gameObject.name == "falling_object_4(Clone)")
        {
            num = 4;
        }
        else if (col.gameObject.name == "falling_object_5(Clone)")
        {
            num = 5;
        }
        else if (col.gameObject.name == "falling_object_6(Clone)")
        {
            num = 6;
        }
        else if (col.gameObject.name == "falling_object_7(Clone)")
        {
            num = 7;
        }
        else if (col.gameObject.name == "falling_object_8(Clone)")
        {
            num = 8;
        }
        else if (col.gameObject.name == "falling_object_9(Clone)")
        {
            num = 9;
        }
        else if (col.gameObject.name == "falling_object_plu(Clone)")
        {
            symbol = "+";
        }
        else if (col.gameObject.name == "falling_object_min(Clone)")
        {
            symbol = "-";
        }
        else if (col.gameObject.name == "falling_object_mul(Clone)")
        {
            symbol = "x";
        }
        else if (col.gameObject.name == "falling_object_div(Clone)")
        {
            symbol = "÷";
        }
        else
        {
            // Bullets pass through silently; any other unknown name is logged and ignored.
            if(col.gameObject.name == "bullet(Clone)")
            {
                return;
            }
            else
            {
                Debug.Log("PlayerController. Invalid name found on collision: " + col.gameObject.name + " (or invlunerable..)");
                return;
            }
        }

        AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.gearClink, 1.0f);

        // Modes 1 and 3 share the expression logic.
        if (gameMode == 1)
        {
            //1 --> endless
            endlessMode(num, symbol);
        }
        else if (gameMode == 2)
        {
            //2 --> autoAddMode
            autoAddMode(num, symbol);
        }
        else if (gameMode == 3)
        {
            //3 --> endless
            endlessMode(num, symbol);
        }
        else
        {
            Debug.Log("Something went wrong: GameMode=" + gameMode);
        }

    }


    //game mode 1
    public void endlessMode(int num, string symbol)
    {

        // One expression takes three steps. Phase 1 appends digits to the left number. An operator
        // moves play to phase 2. The next digit moves to phase 3, which computes the result and
        // carries it back as the new left number. For example, catching 4, +, 5 shows "4 + 5 = 9",
        // and 9 becomes the left operand.
        computedVal = 0;
        ans = 0;

        //num could be 0
        if (phase1)
        {
            //assuming number only changes at start and skips operator

            if (num > 0)
            {
                //for first 3digit num, only take the original 2digit num;
                computedVal = getVal(num);
                // getVal appends to the typed digits, so catching 1 then 2 shows 12 and sets
                // leftNum to 12.
                GameText.text = computedVal.ToString();
                leftNum = computedVal;
            }

            //handle symbol input before entering 2nd digit
            if(symbol == "+" || symbol == "-" || symbol == "x" || symbol == "÷")
            {
                //no first number yet
                if(tempNum.Length == 0)
                {
                    // An operator before any left number is ignored and phase 1 continues.
                    return;
                }
                else
                {
                    //you should be able to have: 4 + X f.e. 4 + 0 + 0
                    phase1 = false;
                    // Execution falls through into the phase 2 block in this same call, so the
                    // operator is recorded at once.
                    phase2 = true;
                }

                
            }
            
        }

        if (phase2)
        {
            //num assumed to be 0
            if (symbol == "+" || symbol == "-"
                || symbol == "x" || symbol == "÷")
            {
                // An operator caught while still in phase 2 replaces the earlier one.
                GameText.text = tempNum + " " + symbol;
                operation = symbol;
            }
            else if (num < 10)
            {
                // A digit ends phase 2 and falls through into phase 3 in this call, where it
                // becomes the right operand.
                phase2 = false;
                phase3 = true;
            }
            else
            {
                Debug.Log("Phase2 Error. Invalid var:symbol found: " + symbol);
                return;
            }
        }

        if (phase3)
        {
            //num for sure won't be 0
            if (num > 0)
            {
                if(operation == "+")
                {
                    ans = leftNum + num;
                }
                else if (operation == "-")
                {
                    ans = leftNum - num;
                }
                else if (operation == "x")
                {
                    ans = leftNum * num;
                }
                else if (operation == "÷")
                {
                    // Integer division truncates, so 7 ÷ 2 gives 3; num is 1 to 9 here.
                    ans = leftNum / num;
                }
                else
                {
                    Debug.Log("Phase3 Error. Invalid operator found: " + symbol);
                    return;
                }

                GameText.text = leftNum + " " + operation + " " + num + " = " + ans;
            }
            else
            { 
                Debug.Log("Error in changing phases.");
            }
                        
            //reset for the next time
            leftNum = ans;
            // The result also becomes the digit string, so a following digit is appended to it: a
            // result of 9 and a caught 3 give 93.
            tempNum = ans.ToString();
            phase3 = false;
            phase1 = true;
            
        }

        // Since ans is zeroed each call, it matches only in the call that finished an expression;
        // leftNum also matches when typed digits alone equal the goal.
        if (ans == goal || leftNum == goal)
        {
            AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.goalGet, 0.5f);
            //compute points
            //give player score
            //spawn new goal text
            //speed up

            //accumulate points

            score += goal;
            // Each goal reached adds the goal to the score, raises the level, moves the goal
            // window up by 20 and adds 0.3 to speed. It also divides the spawn delay by 1.2,
            // giving 3, 2.5, about 2.08 seconds and so on.
            level++;
            maxRange += 20;
            minRange += 20;
            newGoal = Random.Range(minRange, maxRange);
            setGoalText(newGoal);
            setScoreText(score);
            goal = newGoal;
            speed += 0.3f;

            numOfSpeedups++;

            SpawnObj.soInstance.consecutiveObjDelay = SpawnObj.soInstance.consecutiveObjDelay/1.20f;
            SpawnObj.soInstance.StartCoroutine("instantiate");
            CheckForHighscore(score);
            // goal has already been replaced, so the parts added equal the new goal, not the one
            // just reached.
            AddSpareParts(goal);

            levelAnimate("Level " + level);

            // Reaching a goal resets the countdown to 30 seconds.
            Timer.timerInstance.timeLeft = 30f;
            Timer.timerInstance.countdown.text = "30";


        }
    }

    /// <summary>
    /// Keeps only the last maxNumDigit characters: with 2, catching 4, 7, 1 gives 4, 47, then 71.
    /// </summary>
    private int getVal(int num)
    {
        tempNum = tempNum + num;

        if (tempNum.Length > maxNumDigit)
        {
            tempNum = tempNum.Substring(tempNum.Length - maxNumDigit);
        }

        temp = int.Parse(tempNum);
        return temp;
    }


    /// <summary>
    /// Keeps a running total in ans. A caught operator is stored and applied to the next digit
    /// only. A digit with no stored operator moves the total toward the goal, subtracting when
    /// above it and adding otherwise. For example, with goal 10, catching 7, 5, 2 gives 7, 12, then
    /// 10.
    /// </summary>
    private void autoAddMode(int num, string symbol)
    {
        //num = 0 indicate symbol
        if (num != 0)
        {
            if (operation == "+")
            {
                ans = ans + num;
            }
            else if (operation == "-")
            {
                ans = ans - num;
            }
            else if (operation == "x")
            {
                ans = ans * num;
            }
            else if (operation == "÷")
            {
                ans = ans / num;
            }
            else
            {
                if (ans > goal)
                {
                    ans = ans - num;
                }
                else
                {
                    ans = ans + num;
                }
            }

            // Each stored operator is used for one digit, then cleared.
            operation = string.Empty;
            GameText.text = ans.ToString();
        }
        else
        {
            // A second operator before any digit replaces the first.
            operation = symbol;
            GameText.text = ans + " " + symbol;
        }

        if (ans == goal)
        {
            AudioManagerScript.audioScript.GetComponent<AudioSource>().PlayOneShot(AudioManagerScript.audioScript.goalGet, 0.5f);
            score += goal;
            level++;
            maxRange += 20;
            minRange += 20;
            newGoal = Random.Range(minRange, maxRange);
            setGoalText(newGoal);
            setScoreText(score);
            goal = newGoal;
            // The total restarts from 0 for the new goal; parts added below again equal the new
            // goal.
            ans = 0;
            GameText.text = "0";
            speed += 0.3f;
            numOfSpeedups++;
            SpawnObj.soInstance.consecutiveObjDelay = SpawnObj.soInstance.consecutiveObjDelay / 1.20f;
            SpawnObj.soInstance.StartCoroutine("instantiate");
            CheckForHighscore(score);
            AddSpareParts(goal);

            levelAnimate("Level " + level);
            Timer.timerInstance.timeLeft = 30f;
            Timer.timerInstance.countdown.text = "30";
        }
    }

    /// <summary>
    /// Saves under HighScore_1, HighScore_2 or HighScore_3 only when the score beats the stored
    /// best; other modes save nothing.
    /// </summary>
    public void CheckForHighscore(int score)
    {

        if (gameMode == 1)
        {
            //1 --> endless
            if (score > PlayerPrefs.GetInt("HighScore_1", 0))
            {
                PlayerPrefs.SetInt("HighScore_1", score);
                HighScore.text = "BEST: " + score;
            }

        }
        else if (gameMode == 2)
        {
            //2 --> autoAddMode
            if (score > PlayerPrefs.GetInt("HighScore_2", 0))
            {
                PlayerPrefs.SetInt("HighScore_2", score);
                HighScore.text = "BEST: " + score;
            }
        }
        else if (gameMode == 3)
        {
            //3 --> endless
            if (score > PlayerPrefs.GetInt("HighScore_3", 0))
            {
                PlayerPrefs.SetInt("HighScore_3", score);
                HighScore.text = "BEST: " + score;
            }
        }
    }

    void setScoreText(int _score)
    {
        ScoreText.text = "SCORE: " + _score;
    }

    private void setGoalText(int _goal)
    {
        GoalText.text = "GOAL: " + _goal;
    }

    public void AlienShipDestroyed()
    {
        // Destroying an alien ship is worth the current level in score and in spare parts, so 3 at
        // level 3.
        score += level;
        setScoreText(score);
        CheckForHighscore(score);
        AddSpareParts(level);
    }

    public void timeUp()
    {
        levelAnimate("Speed Increased");
    }

    void levelAnimate(string message)
    {
        // Both label texts are set before the two animation objects are created under the object
        // named Canvas at fixed world positions.
        rsLevelText.text = message;
        GameObject temp1 = Instantiate(rsLevelAnimation);
        temp1.transform.SetParent(GameObject.Find("Canvas").transform, false);
        temp1.transform.position = new Vector3(0f, -1.5258f, 0f);

        lsLevelText.text = message;
        GameObject temp2 = Instantiate(lsLevelAnimation);
        temp2.transform.SetParent(GameObject.Find("Canvas").transform, false);
        temp2.transform.position = new Vector3(0f, -8.6553f, 0f);
    }

    void OnMouseDown()
    {
        // Tapping the ship fires a bullet just above it, only in mode 3 and only while taps are
        // not blocked.
        if(gameMode != 3)
        {
            return;
        }

        if (disableBulletAndTap)
        {
            return;
        }

        
            Instantiate(bullet, new Vector3(transform.position.x + 0.04f, transform.position.y + 1f, 0), Quaternion.identity);
        
    }





    public void ContinueAfterAd()
    {
        // Spends the one retry. It restores a heart, from 0 to 1 shown by heart1, and the ship
        // sprite, and keeps taps blocked until flickering ends.
        retryAvailable = false;

        disableBulletAndTap = true;

        hitPoints = hitPoints + 1;

        GetComponent<SpriteRenderer>().enabled = true;
        heart1.GetComponent<SpriteRenderer>().enabled = true;

        //to regain consciousness
        StartCoroutine(flickering());
    }

    IEnumerator flickering()
    {
        // Toggles the sprite 14 times at 0.2-second scaled intervals, about 2.8 seconds. flicker
        // starts false, so the first step hides the ship and the 14th leaves it visible. Only
        // after that do the trigger, the timer and taps come back.
        int counter = 0;
        while (counter < 14)
        {
            yield return new WaitForSeconds(0.2f);
            transform.gameObject.GetComponent<SpriteRenderer>().enabled = flicker;
            flicker = !flicker;
            counter++;
        }
        transform.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
        Timer.timerInstance.timePaused = false;
        disableBulletAndTap = false;
    }

    public void SpawnBoss()
    {
        GameObject temp = Instantiate(boss);
        // The boss appears at x 0, y 7.
        temp.transform.position = new Vector3(0f, 7f, 0f);
    }

    public void AddSpareParts(int newparts)
    {
        // Stored total defaults to 0 when absent; the menu's count is not refreshed here.
        int nows = PlayerPrefs.GetInt("spareparts", 0);
        PlayerPrefs.SetInt("spareparts", nows + newparts);
    }
}
