/*
 * Builds the game's whole scene in code and runs its first frame. Load resets EngineLoop and sets
 * the screen size. It then creates the cameras, the canvas with its panels (only the menu active),
 * and the prefab templates registered with EngineLoop. After those come the player and the manager
 * objects, with every public field their scripts read assigned. The order matters: panels exist
 * before Panel looks them up by name, and prefabs exist before the scripts that spawn them receive
 * references. Art, animation and sound assets are bare objects carrying only a name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part at the start: builds the scene's objects with the game's own classes and
/// hands them what the engine's inspector would. Art and sounds are named blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Seconds per frame for every step. GameCommands converts wait times with it, so changing it
    /// changes how many frames a wait runs.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// Created under the canvas in this order, and GameCommands' show lists the live ones in the
    /// same order.
    /// </summary>
    public static readonly string[] Panels =
    {
        "menuPanel", "shopPanel", "instructionPanel", "pausedPanel", "gameOverPanel", "continuePanel",
        "buyConfirmPanel", "warningPanel"
    };

    /// <summary>
    /// A fresh scene for a screen of width x height pixels, run for its first frame.
    /// </summary>
    public static void Load(int width, int height)
    {
        // Clears the previous scene so each Load starts fresh. The screen size is set before the
        // first frame, because Camera's viewport conversions divide by it.
        EngineLoop.Reset();
        Screen.width = width;
        Screen.height = height;

        GameObject mainCamera = Make("Main Camera", null, typeof(Camera));
        // Camera.main finds the camera by this tag, so SpawnObj's drop positions depend on it.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.GetComponent<Camera>().orthographic = true;
        mainCamera.AddComponent<CameraAutoResize>();
        GameObject pixelCamera = Make("Pixel Camera", null, typeof(Camera));
        pixelCamera.GetComponent<Camera>().orthographic = true;
        pixelCamera.AddComponent<PixelPerfectCamera>();

        GameObject canvas = Make("Canvas", null);
        foreach (string panel in Panels)
        {
            // Only menuPanel starts active. The others exist hidden so that Panel, which searches
            // EngineLoop.Scene(), can still hand them to Menu and the shop.
            Make(panel, canvas).SetActive(panel == "menuPanel");
        }

        // prefabs
        GameObject explosion = Prefab("explosion", "Untagged", typeof(ExplosionAnimDestroy));
        GameObject fireball = Falling("fireball");
        // items[i] is piece itemNames[i]. SpawnObj.SpawnFromUFO takes num 1 to 13 and uses
        // fallingObjects[num - 1], so num 10 gives "plu". This order must match.
        GameObject[] items = new GameObject[13];
        string[] itemNames = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "plu", "min", "mul", "div" };
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Prefab("falling_object_" + itemNames[i], "GunModeNumbers", typeof(BoxCollider2D), typeof(SpriteRenderer));
        }
        GameObject[] aliens = new GameObject[3];
        for (int i = 0; i < aliens.Length; i++)
        {
            // Names come out as alienSpaceship, alienSpaceship2 and alienSpaceship3. Ship reads
            // the BoxCollider2D added here.
            aliens[i] = Prefab(i == 0 ? "alienSpaceship" : "alienSpaceship" + (i + 1), "DestroyOnNewGame", typeof(BoxCollider2D));
            AlienShipScript alien = Ship(aliens[i], explosion);
            alien.fireball = fireball;
            // The health bar's Image sits under hpPanel, which sits under the alien prefab itself.
            alien.hpPanel = Make("hpPanel", aliens[i]);
            alien.healthbar = Make("healthbar", alien.hpPanel, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        }

        GameObject bossPrefab = Prefab("boss", "DestroyOnNewGame", typeof(BoxCollider2D), typeof(Animator));
        bossPrefab.GetComponent<BoxCollider2D>().isTrigger = true;
        // The boss starts on the green controller; BossScript is handed the yellow and red ones.
        bossPrefab.GetComponent<Animator>().runtimeAnimatorController = Named<RuntimeAnimatorController>("BossGreenHP");
        BossScript boss = bossPrefab.AddComponent<BossScript>();
        boss.explosion = explosion;
        boss.fireball = fireball;
        boss.yellow = Named<RuntimeAnimatorController>("BossYellowHP");
        boss.red = Named<RuntimeAnimatorController>("BossRedHP");
        boss.healthbarGreen = Make("healthbarGreen", bossPrefab, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        boss.healthbarYellow = Make("healthbarYellow", bossPrefab, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        boss.healthbarRed = Make("healthbarRed", bossPrefab, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

        GameObject bulletPrefab = Prefab("bullet", "Untagged", typeof(BoxCollider2D), typeof(SpriteRenderer));
        bulletPrefab.GetComponent<BoxCollider2D>().isTrigger = true;
        BulletScript bullet = bulletPrefab.AddComponent<BulletScript>();
        bullet.design1 = Named<Sprite>("bullet1");
        bullet.design2 = Named<Sprite>("bullet2");
        bullet.design3 = Named<Sprite>("bullet3");

        GameObject levelRight = Prefab("levelRight", "Untagged");
        GameObject levelLeft = Prefab("levelLeft", "Untagged");

        // the player and its run
        GameObject player = Make("player", null, typeof(PolygonCollider2D), typeof(SpriteRenderer), typeof(Animator));
        // Both the player's own collider and its child box collider are triggers.
        player.GetComponent<PolygonCollider2D>().isTrigger = true;
        Make("collider_spaceship", player, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
        Make("catcher", player);
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.ScoreText = Label("ScoreText", canvas);
        pc.GameText = Label("GameText", canvas);
        pc.GoalText = Label("GoalText", canvas);
        pc.HighScore = Label("HighScore", canvas);
        pc.explosionAnimation = explosion;
        pc.rsLevelAnimation = levelRight;
        pc.rsLevelText = Label("rsLevelText", levelRight);
        pc.lsLevelAnimation = levelLeft;
        pc.lsLevelText = Label("lsLevelText", levelLeft);
        pc.bg = Make("bg", null, typeof(Animator), typeof(BackgroundScroll));
        // The background animator starts disabled, and Menu.StartGame disables it again at each
        // new run.
        pc.bg.GetComponent<Animator>().enabled = false;
        pc.heart1 = Make("heart1", null, typeof(SpriteRenderer));
        pc.heart2 = Make("heart2", null, typeof(SpriteRenderer));
        pc.heart3 = Make("heart3", null, typeof(SpriteRenderer));
        pc.bullet = bulletPrefab;
        pc.boss = bossPrefab;
        pc.design1 = Named<RuntimeAnimatorController>("ship1");
        pc.design2 = Named<RuntimeAnimatorController>("ship2");
        pc.design3 = Named<RuntimeAnimatorController>("ship3");

        AudioManagerScript audio = Make("AudioManager", null, typeof(AudioSource)).AddComponent<AudioManagerScript>();
        // A second AudioSource on the same object, so the background music has a source separate
        // from the first.
        audio.s_BGM = audio.gameObject.AddComponent<AudioSource>();
        audio.takeDamage = Named<AudioClip>("takeDamage");
        audio.gameOver = Named<AudioClip>("gameOver");
        audio.BGM = Named<AudioClip>("BGM");
        audio.BGM2 = Named<AudioClip>("BGM2");
        audio.goalGet = Named<AudioClip>("goalGet");
        audio.buttonPress = Named<AudioClip>("buttonPress");
        audio.gearClink = Named<AudioClip>("gearClink");
        audio.pew = Named<AudioClip>("pew");
        audio.gear = Named<AudioClip>("gear");

        SpawnObj spawnObj = Make("SpawnObj", null).AddComponent<SpawnObj>();
        spawnObj.fallingObjects = items;
        // Built through Falling, so the meteor's collider is on its "obstacle" child.
        spawnObj.meteorite = Falling("meteor");

        SpawnAdds spawnAdds = Make("SpawnAdds", null).AddComponent<SpawnAdds>();
        spawnAdds.alienSpaceship = aliens[0];
        spawnAdds.alienSpaceship2 = aliens[1];
        spawnAdds.alienSpaceship3 = aliens[2];

        Make("Timer", null).AddComponent<Timer>().countdown = Label("countdown", canvas);

        Menu menu = Make("Menu", null).AddComponent<Menu>();
        // Panel finds these by name among the scene's objects, so they are the hidden panels made
        // under the canvas; repeated Panel("shopPanel") calls return the same object.
        menu.menuPanel = Panel("menuPanel");
        menu.pausedPanel = Panel("pausedPanel");
        menu.gameOverPanel = Panel("gameOverPanel");
        menu.continuePanel = Panel("continuePanel");
        menu.buyConfirmPanel = Panel("buyConfirmPanel");
        menu.warningPanel = Panel("warningPanel");
        menu.confirmText = Label("confirmText", menu.buyConfirmPanel);
        menu.warningText = Label("warningText", menu.warningPanel);
        menu.sparePartsAmount = Label("sparePartsAmount", Panel("shopPanel"));

        ShopScript shop = Make("Shop", null).AddComponent<ShopScript>();
        shop.ship1 = Label("ship1", Panel("shopPanel"));
        shop.ship2 = Label("ship2", Panel("shopPanel"));
        shop.ship3 = Label("ship3", Panel("shopPanel"));

        Instruction instruction = Make("Instruction", null).AddComponent<Instruction>();
        instruction.textbox = Label("textbox", Panel("instructionPanel"));
        instruction.pageNum = Label("pageNum", Panel("instructionPanel"));

        PauseScript pause = Make("pause", null, typeof(SpriteRenderer)).AddComponent<PauseScript>();
        pause.pause = Named<Sprite>("pause");
        pause.unpause = Named<Sprite>("unpause");

        Make("PlayAd", null).AddComponent<PlayAd>();
        // The Facebook example menu is internal to the game; the engine adds it by its type.
        Make("Pay", null).AddComponent(typeof(Menu).Assembly.GetType("Facebook.Unity.Example.Pay"));

        // Both boss colliders share the "bosscollider" tag and differ only in x position.
        GameObject left = Make("bosscollider_left", null, typeof(BoxCollider2D));
        left.tag = "bosscollider";
        left.transform.position = new Vector3(-2.5f, 3f, 0);
        GameObject right = Make("bosscollider_right", null, typeof(BoxCollider2D));
        right.tag = "bosscollider";
        right.transform.position = new Vector3(2.5f, 3f, 0);

        GameObject splash = Make("splash", null, typeof(BoxCollider2D));
        splash.transform.position = new Vector3(0, 2f, 0);
        // The splash reuses Ship, which needs the BoxCollider2D given above, and is then marked
        // with isSplash.
        Ship(splash, explosion).isSplash = true;

        // One frame runs the scripts' Start methods, so static instances such as Menu.menuInstance
        // are set before the first command.
        EngineLoop.Step(Frame);
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        // A null parent keeps the object a root. worldPositionStays false keeps its local
        // transform as set.
        made.transform.SetParent(parent == null ? null : parent.transform, false);
        return made;
    }

    static GameObject Prefab(string name, string tag, params Type[] components)
    {
        // Templates are made as roots, tagged before EngineLoop.MakePrefab registers them.
        GameObject made = Make(name, null, components);
        made.tag = tag;
        EngineLoop.MakePrefab(made);
        return made;
    }

    /// <summary>
    /// A meteorite or a fireball: its collider sits on a child named "obstacle".
    /// </summary>
    static GameObject Falling(string name)
    {
        // Tagged DestroyOnNewGame; the collider goes on the "obstacle" child, not on the root.
        GameObject made = Prefab(name, "DestroyOnNewGame");
        Make("obstacle", made, typeof(BoxCollider2D));
        return made;
    }

    static AlienShipScript Ship(GameObject ship, GameObject explosion)
    {
        // Expects a BoxCollider2D already on the object, made a trigger before the script is
        // added.
        ship.GetComponent<BoxCollider2D>().isTrigger = true;
        AlienShipScript alien = ship.AddComponent<AlienShipScript>();
        alien.explosionAnimation = explosion;
        return alien;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static GameObject Panel(string name)
    {
        return EngineLoop.Scene().Find(o => o.name == name);
    }

    /// <summary>
    /// Each asset is a new empty object carrying only the given name.
    /// </summary>
    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }
}
