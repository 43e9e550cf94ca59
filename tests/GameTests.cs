/*
 * Plays the game headlessly: each test loads a fresh 1080x1920 scene through GameScene.Load, then
 * feeds GameCommands text commands such as click, tap, hit, wait, drag, axis, type and press. The
 * assertions then read UI texts, PlayerPrefs values, the player's and timer's statics and which
 * objects are live. Because EngineLoop, PlayerPrefs and the game's singletons are static, parallel
 * runs are switched off and the constructor clears and reseeds everything before every test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a fresh scene as the start does and plays through the start's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// A piece's spawn index is its position in this array plus one: "1" gives 1, "plu" gives 10
    /// and "div" gives 13.
    /// </summary>
    static readonly string[] Items = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "plu", "min", "mul", "div" };

    public GameTests()
    {
        // Saved values from an earlier test would change scores, ships and high scores, so the
        // store is emptied first.
        PlayerPrefs.DeleteAll();
        // A fixed seed keeps goals, alien choices and spawns repeatable between runs.
        UnityEngine.Random.InitState(1);
        GameScene.Load(1080, 1920);
    }

    static PlayerController Player { get { return PlayerController.pcInstance; } }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            GameCommands.Run(command);
        }
    }

    static string Text(string name)
    {
        return GameCommands.Find(name, true).GetComponent<Text>().text;
    }

    static bool Shown(string name)
    {
        return GameCommands.Find(name, false) != null;
    }

    static bool Heart(int number)
    {
        // A heart counts only when its object is found and its sprite is enabled.
        return Shown("heart" + number) && GameCommands.Find("heart" + number, false).GetComponent<SpriteRenderer>().enabled;
    }

    static int Live(string prefix)
    {
        return EngineLoop.Live().FindAll(o => o.name.StartsWith(prefix)).Count;
    }

    /// <summary>
    /// Catches a piece: one that has fallen if there is one, else one dropped as a destroyed ship does.
    /// </summary>
    static void Catch(params string[] items)
    {
        foreach (string item in items)
        {
            string name = "falling_object_" + item + "(Clone)";
            // When no piece of that kind has fallen yet, one is spawned at the origin so the hit
            // command always has a target.
            if (!Shown(name))
            {
                SpawnObj.soInstance.SpawnFromUFO(Array.IndexOf(Items, item) + 1, new Vector3(0, 0, 0));
            }
            Run("hit player " + name);
        }
    }

    /// <summary>
    /// Catches the pieces, then the box shows what is expected.
    /// </summary>
    static void Box(string expected, params string[] items)
    {
        Catch(items);
        Assert.Equal(expected, Text("GameText"));
    }

    /// <summary>
    /// The newest level banner's text.
    /// </summary>
    static string Banner()
    {
        // Each new level or speed-up makes another banner, and Live keeps creation order, so the
        // last match is the newest one.
        return EngineLoop.Live().FindLast(o => o.name == "rsLevelText").GetComponent<Text>().text;
    }

    static string FirstAlien()
    {
        return EngineLoop.Live().Find(o => o.name.StartsWith("alienSpaceship")).name;
    }

    [Fact]
    public void NewGameResetsTheRunForTheMode()
    {
        PlayerPrefs.SetInt("HighScore_1", 7);
        Run("click Menu StartGame 1");
        Assert.Equal("SCORE: 0", Text("ScoreText"));
        Assert.Equal("0", Text("GameText"));
        // A mode 1 goal lies between 1 and 19 at level 1; the saved best of 7 must appear
        // unchanged.
        Assert.InRange(Player.goal, 1, 19);
        Assert.Equal("GOAL: " + Player.goal, Text("GoalText"));
        Assert.Equal("BEST: 7", Text("HighScore"));
        Assert.True(Heart(1) && Heart(2) && Heart(3));
        Assert.Equal("30", Text("countdown"));
        Assert.True(Shown("levelRight(Clone)") && Shown("levelLeft(Clone)"));
        Assert.Equal("Level 1", Banner());
        Assert.False(Shown("menuPanel"));
    }

    [Fact]
    public void SimpleModeStepsTowardTheGoalAndLevelsUp()
    {
        Run("click Menu StartGame 2");
        Player.goal = 5;
        // With a goal of 5, the two 3s add up to 6; since 6 is above the goal, the next 2 is
        // subtracted, giving 4, which then multiplies by 2 to 8.
        Box("6", "3", "3");
        Box("4", "2");
        Box("4 x", "mul");
        Box("8", "2");
        // The operator was used once: above the goal the next number is subtracted again.
        Catch("3");
        Assert.Equal("SCORE: 5", Text("ScoreText"));
        Assert.Equal("0", Text("GameText"));
        Assert.Equal(2, Player.level);
        Assert.InRange(Player.goal, 21, 39);
        Assert.Equal("GOAL: " + Player.goal, Text("GoalText"));
        // Levelling up banks the new goal as spare parts, which start at 0 after DeleteAll.
        Assert.Equal(Player.goal, PlayerPrefs.GetInt("spareparts", 0));
        Assert.Equal("30", Text("countdown"));
        // The spawn delay between pieces at level 2 is expected to be 2.5 seconds.
        Assert.Equal(2.5f, SpawnObj.soInstance.consecutiveObjDelay, 3);
        Assert.Equal("Level 2", Banner());
    }

    [Fact]
    public void EquationBuilderBuildsAndSolvesEquations()
    {
        Run("click Menu StartGame 1");
        Player.goal = 46;
        Box("0", "plu");
        // Digits join into a left number of at most two digits: 1, then 12, then 123 keeps 23.
        Box("23", "1", "2", "3");
        Box("23 x", "mul");
        Box("23 x 2 = 46", "2");
        Assert.Equal("SCORE: 46", Text("ScoreText"));

        // A left number alone meets the goal too.
        Player.goal = 67;
        // The last answer 46 followed by a caught 7 keeps the last two digits, 67, which equals
        // the goal; the score becomes 46 + 67 = 113.
        Box("67", "7");
        Assert.Equal("SCORE: 113", Text("ScoreText"));
        Assert.Equal(3, Player.level);
    }

    [Fact]
    public void EquationBuilderRules()
    {
        Run("click Menu StartGame 1");
        Player.goal = 99;
        // Division keeps the whole part.
        Box("7 ÷ 2 = 3", "7", "div", "2");
        // After a three-digit answer, a caught number keeps only the last two digits.
        Box("25 x 4 = 100", "2", "5", "mul", "4");
        // After the answer 100, a caught 3 keeps the last two digits of 1003, 03, which shows as
        // 3.
        Box("3", "3");
    }

    [Fact]
    public void GunModeShootsAlienShips()
    {
        // In simple mode a tap on the player fires nothing; gun mode 3 is then started over it.
        Run("click Menu StartGame 2", "tap player");
        Assert.False(Shown("bullet(Clone)"));
        Run("click Menu StartGame 3", "wait 10.1");
        string alien = FirstAlien();
        // In gun mode, three taps do not destroy an alien, unlike on the title screen.
        Run("tap " + alien, "tap " + alien, "tap " + alien);
        Assert.True(Shown(alien));
        for (int shot = 0; shot < 3; shot++)
        {
            Run("tap player");
            Assert.True(Shown("bullet(Clone)"));
            Run("hit " + alien + " bullet(Clone)");
            Assert.False(Shown("bullet(Clone)"));
        }
        Assert.False(Shown(alien));
        // Each destroyed ship drops exactly one piece, and it adds one point and one spare part.
        Assert.Equal(1, Live("falling_object_"));
        Assert.Equal("SCORE: 1", Text("ScoreText"));
        Assert.Equal(1, PlayerPrefs.GetInt("spareparts", 0));
    }

    [Fact]
    public void ThirdObstacleEndsTheRun()
    {
        // The first obstacle is expected by 3.1 seconds; each hit hides hearts from the third
        // downward.
        Run("click Menu StartGame 3", "wait 3.1", "hit player obstacle");
        Assert.False(Heart(3));
        Assert.True(Heart(2));
        Run("hit player obstacle");
        // The score is set before the last hit so that the game over can be checked to save it as
        // the best for mode 3.
        Player.score = 12;
        Run("hit player obstacle");
        Assert.False(Heart(1));
        Assert.Equal(12, PlayerPrefs.GetInt("HighScore_3", 0));
        Assert.Equal("BEST: 12", Text("HighScore"));
        float timeLeft = Timer.timerInstance.timeLeft;
        // Once the run is over, a caught piece leaves the box at 0, the game-over panel waits one
        // second and the countdown stays frozen.
        Box("0", "5");
        Assert.False(Shown("gameOverPanel"));
        Run("wait 1");
        Assert.True(Shown("gameOverPanel"));
        Assert.Equal(timeLeft, Timer.timerInstance.timeLeft);
    }

    [Fact]
    public void ContinueAfterAnAdOncePerRun()
    {
        // Three hits plus 1.1 seconds reach the game-over state, where the ad is offered.
        Run("click Menu StartGame 3", "wait 3.1", "hit player obstacle", "hit player obstacle", "hit player obstacle", "wait 1.1", "click PlayAd ShowAd");
        Assert.True(Shown("continuePanel"));
        Assert.False(Shown("gameOverPanel"));
        Run("click Menu Continue");
        // Continuing brings back one heart only.
        Assert.True(Heart(1));
        Assert.False(Heart(2));
        Box("0", "2");
        float timeLeft = Timer.timerInstance.timeLeft;
        Run("wait 3");
        Assert.True(Timer.timerInstance.timeLeft < timeLeft);
        Box("2", "2");
        // A second ad in the same run no longer offers the continue panel.
        Run("hit player obstacle", "wait 1.1", "click PlayAd ShowAd");
        Assert.False(Shown("continuePanel"));
        Assert.True(Shown("gameOverPanel"));
    }

    [Fact]
    public void SparePartsAd()
    {
        Run("click PlayAd ShowAdSpareParts");
        Assert.Equal(100, PlayerPrefs.GetInt("spareparts", 0));
        Assert.Equal("Spare Parts : 100", Text("sparePartsAmount"));
    }

    [Fact]
    public void ShopBuysAndSelectsShips()
    {
        // The second ship costs 1000 spare parts; with none, the purchase is refused with a
        // warning and nothing is saved.
        Run("click shopPanel SetActive true", "click Shop OnClick2");
        Assert.Equal("Buy for 1000 spare parts?", Text("confirmText"));
        Run("click Shop BuyYes");
        Assert.True(Shown("warningPanel"));
        Assert.Equal("Not enough spare parts.", Text("warningText"));
        Assert.Equal(0, PlayerPrefs.GetInt("ship2", 0));

        PlayerPrefs.SetInt("spareparts", 1500);
        // With 1500 parts the purchase leaves 500 and selects ship 2 at once; selecting it again
        // later costs nothing more.
        Run("click Shop OnClick2", "click Shop BuyYes");
        Assert.False(Shown("buyConfirmPanel"));
        Assert.Equal(500, PlayerPrefs.GetInt("spareparts", 0));
        Assert.Equal("Spare Parts : 500", Text("sparePartsAmount"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentship", 1));
        Assert.Equal("Selected", Text("ship2"));
        Run("click Shop OnClick1");
        Assert.Equal("Owned", Text("ship2"));
        Assert.Equal("Selected", Text("ship1"));
        Run("click Shop OnClick2");
        Assert.Equal(2, PlayerPrefs.GetInt("currentship", 1));
        Assert.Equal(500, PlayerPrefs.GetInt("spareparts", 0));

        // The chosen ship changes the player's animator, its scale of 0.4 and the bullet's sprite.
        Run("click Menu StartGame 3", "tap player");
        Assert.Equal("ship2", Player.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal(0.4f, Player.transform.localScale.x);
        Assert.Equal("bullet2", GameCommands.Find("bullet(Clone)", false).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PauseHoldsGameTime()
    {
        Run("click Menu StartGame 2", "wait 1", "tap pause");
        Assert.True(Shown("pausedPanel"));
        float timeLeft = Timer.timerInstance.timeLeft;
        // While paused, two seconds of waiting leave the countdown unchanged; after unpausing, one
        // second takes at least 0.9 off it.
        Run("wait 2");
        Assert.Equal(timeLeft, Timer.timerInstance.timeLeft);
        Run("tap pause", "wait 1");
        Assert.False(Shown("pausedPanel"));
        Assert.True(Timer.timerInstance.timeLeft < timeLeft - 0.9f);
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOn()
    {
        Run("click Menu ToggleSound");
        Assert.Equal(0, PlayerPrefs.GetInt("sounds", 1));
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        Run("click Menu ToggleSound");
        Assert.Equal(1, PlayerPrefs.GetInt("sounds", 1));
        Assert.False(AudioListener.pause);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void InstructionPagesWrapAround()
    {
        Run("click instructionPanel SetActive true", "click Instruction next");
        Assert.Equal("2", Text("pageNum"));
        Assert.StartsWith("You are one of the space soldiers", Text("textbox"));
        // There are six pages, so five more steps from page 2 wrap back to page 1 and prev from
        // page 1 goes to page 6.
        Run("click Instruction next", "click Instruction next", "click Instruction next", "click Instruction next", "click Instruction next");
        Assert.Equal("1", Text("pageNum"));
        Assert.StartsWith("Quick Instruction", Text("textbox"));
        Run("click Instruction prev");
        Assert.Equal("6", Text("pageNum"));
        Assert.StartsWith("\nGUN MODE", Text("textbox"));
    }

    [Fact]
    public void CountdownSpeedsUpInSimpleMode()
    {
        // Thirty seconds in simple mode end the countdown, which restarts with Time.timeScale
        // raised from 1 to 1.1.
        Run("click Menu StartGame 2", "wait 30");
        Assert.Equal("Speed Increased", Banner());
        Assert.Equal(1.1f, Player.timeScale, 3);
        Assert.Equal(1.1f, Time.timeScale, 3);
        Assert.InRange(Timer.timerInstance.timeLeft, 29f, 30f);
    }

    [Fact]
    public void CountdownBringsTheBossInGunMode()
    {
        Run("click Menu StartGame 3", "wait 30");
        Assert.True(Shown("boss(Clone)"));
        Assert.True(Timer.timerInstance.timePaused);
        Assert.Equal(1, Timer.timerInstance.bosscount);
        GameObject boss = GameCommands.Find("boss(Clone)", false);
        Image green = GameCommands.Find("healthbarGreen", false).GetComponent<Image>();
        // This shot comes before the boss reaches bosscollider_left, so the health bar stays full
        // and the boss round has not begun.
        Run("tap player", "hit boss(Clone) bullet(Clone)");
        Assert.Equal(1f, green.rectTransform.localScale.x);
        Run("hit boss(Clone) bosscollider_left");
        Assert.Equal("Boss Round", Text("countdown"));
        for (int shot = 1; shot <= 151; shot++)
        {
            Run("tap player", "hit boss(Clone) bullet(Clone)");
            string colour = boss.GetComponent<Animator>().runtimeAnimatorController.name;
            if (shot == 1)
            {
                Assert.Equal(0.98f, green.rectTransform.localScale.x, 3);
            }
            // The colour is expected to turn yellow at shot 51 and red at shot 101; shot 151
            // destroys the boss and resumes the timer.
            Assert.Equal(shot < 51 ? "BossGreenHP" : shot < 101 ? "BossYellowHP" : "BossRedHP", colour);
        }
        Assert.False(Shown("boss(Clone)"));
        Assert.False(Timer.timerInstance.timePaused);
        Assert.Equal("Speed Increased", Banner());
        Assert.Equal("SCORE: 1", Text("ScoreText"));
    }

    [Fact]
    public void AlienShipsOfEachMode()
    {
        // On the title screen, ten seconds bring an alien, which three taps destroy without
        // dropping any piece.
        Run("wait 10.1");
        string title = FirstAlien();
        Assert.False(Shown("hpPanel"));
        Run("tap " + title, "tap " + title, "tap " + title);
        Assert.False(Shown(title));
        Assert.Equal(0, Live("falling_object_"));
        Run("tap splash");
        Assert.False(Shown("splash"));

        Run("click Menu StartGame 1", "wait 10.1");
        Assert.Equal("alienSpaceship2(Clone)", FirstAlien());
        Run("click Menu StartGame 2", "wait 10.1");
        Assert.Equal("alienSpaceship(Clone)", FirstAlien());
        GameObject alien = GameCommands.Find("alienSpaceship(Clone)", false);
        // In simple mode the first two taps leave the alien live; the third hides it, drops one
        // piece and scores a point.
        Run("tap alienSpaceship(Clone)", "tap alienSpaceship(Clone)");
        Assert.True(alien.activeInHierarchy);
        int pieces = Live("falling_object_");
        Run("tap alienSpaceship(Clone)");
        Assert.False(alien.activeInHierarchy);
        Assert.Equal(pieces + 1, Live("falling_object_"));
        Assert.Equal("SCORE: 1", Text("ScoreText"));
        Run("wait 10.1");
        alien = GameCommands.Find("alienSpaceship(Clone)", false);
        // Touching the player's ship collider also hides the alien.
        Run("hit alienSpaceship(Clone) collider_spaceship");
        Assert.False(alien.activeInHierarchy);
    }

    [Fact]
    public void CamerasFitTheScreen()
    {
        Camera main = Camera.main;
        // The views keep a 2:3 shape: on 1080x1920 the height is 1620 pixels, so height is
        // 1620/1920 = 0.844 and y is (1 - 0.844)/2 = 0.078.
        Assert.Equal(0.078f, main.rect.y, 3);
        Assert.Equal(0.844f, main.rect.height, 3);
        GameScene.Load(1920, 1080);
        // On 1920x1080 the width is 720 pixels, giving 720/1920 = 0.375 and x = (1 - 0.375)/2 =
        // 0.3125.
        Assert.Equal(0.3125f, Camera.main.rect.x, 3);
        Assert.Equal(0.375f, Camera.main.rect.width, 3);
        GameScene.Load(1080, 2430);
        // 810 is half of 1620, the height a 2:3 view takes on a 1080-wide screen.
        Assert.Equal(810f, GameCommands.Find("Pixel Camera", false).GetComponent<Camera>().orthographicSize, 2);
    }

    [Fact]
    public void DragAndAxisMoveTheShipInsideTheView()
    {
        // A drag of 100 moves the ship to x 2.2; each axis step adds 1, but the second one stops
        // at 3.333, the edge of the view, instead of 4.2.
        Run("click Menu StartGame 2", "drag 100");
        Assert.Equal(2.2f, Player.transform.position.x, 2);
        Run("axis 1");
        Assert.Equal(3.2f, Player.transform.position.x, 2);
        Run("axis 1");
        Assert.Equal(3.333f, Player.transform.position.x, 2);
    }

    [Fact]
    public void FacebookPayComesBackUnpaid()
    {
        Run("type gems", "press Call Pay");
        // EngineLoop clears GUILayout.drawn before each OnGUI pass, so this checks only the lines
        // drawn in the last frame.
        Assert.Contains("cancelled, unpaid: product=gems action=purchaseitem quantity=1", GUILayout.drawn);
    }

    [Fact]
    public void BackToTheTitle()
    {
        Run("click Menu StartGame 2", "wait 3.1");
        // At 3.1 seconds exactly one piece or meteor is expected; going back to the menu must
        // clear it and leave none after the same wait.
        Assert.Equal(1, Live("falling_object_") + Live("meteor"));
        Run("click Menu BackToMenu", "wait 3.1");
        Assert.Equal(0, Player.gameMode);
        Assert.True(Shown("menuPanel"));
        Assert.False(Shown("player"));
        Assert.Equal(0, Live("falling_object_") + Live("meteor"));
    }

    [Fact]
    public void NewGameResetsTheLastRunsStatics()
    {
        Run("click Menu StartGame 3", "wait 3.1", "hit player obstacle");
        Player.goal = 99;
        // One obstacle hit leaves two hit points, the caught 4 and 5 make a left number of 45 and
        // 30 seconds in gun mode bring the first boss; the next new game must undo all of these.
        Catch("4", "5", "plu");
        Run("wait 30");
        Assert.Equal(45, PlayerController.leftNum);
        Assert.Equal(2, PlayerController.hitPoints);
        Assert.Equal(1, Timer.timerInstance.bosscount);
        Run("click Menu StartGame 1");
        Assert.Equal(3, PlayerController.hitPoints);
        Assert.Equal(0, PlayerController.leftNum);
        Assert.Equal(0, PlayerController.ans);
        Assert.Equal(0, Timer.timerInstance.bosscount);
        Assert.False(Timer.timerInstance.timePaused);
        Assert.Equal(1f, Player.timeScale);
        Assert.False(Shown("boss(Clone)"));
        // A fresh box after the reset shows just the caught 6, with no leftover operator or
        // number.
        Box("6", "6");
    }

    [Fact]
    public void GoalRestartsTheOneSpawnLoop()
    {
        Run("click Menu StartGame 2");
        Player.goal = 1;
        Catch("1");
        int before = Live("falling_object_") + Live("meteor");
        Run("wait 5.1");
        // Exactly two new pieces or meteors in 5.1 seconds show that levelling up restarted one
        // spawn loop rather than adding a second.
        Assert.Equal(before + 2, Live("falling_object_") + Live("meteor"));
    }
}
