// The host's part of scene loading: builds each scene in code, the way the engine would load it,
// from the real scripts with their public fields set as the inspector would. Sprites and clips
// are blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each named scene from plain objects after SceneManager.LoadScene has removed the previous
/// one. Title gets the audio managers, the switches, the title platform spawner, the logo and the
/// gauge. Every other name builds the same game scene, which differs only in the point controller's
/// num. Templates that scripts copy (platforms, items, effects, drones) are marked with
/// Engine.Prefab, which keeps them out of Live, Find and the engine's messages until they are
/// instantiated. Obj, Ui, Box and MainCamera set up the objects and return them so the caller can
/// fill in script fields.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The host's scene command accepts only these names; Load itself builds any name other than
    /// Title as a game scene.
    /// </summary>
    public static readonly string[] Names = { "Title", "Start", "EasyMode", "DoubleGame" };

    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
        if (name == "Title") Title();
        else Game(name);
    }

    /// <summary>
    /// x and y are world coordinates, applied after parenting. For example, WallLeft under the
    /// camera at (0,0,-10) gets localPosition (-3.2,0,10) and then follows the camera.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The RectTransform replaces the Transform; the object is unparented and sits at the origin.
    /// </summary>
    static GameObject Ui(string name, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.SetActive(active);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    static GameObject MainCamera()
    {
        var cam = Obj("Main Camera", 0, 0);
        // The tag is what lets Camera.main find it.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>An effect that removes itself with DestoryObject.</summary>
    static GameObject Effect(string name)
    {
        // The effect is marked as a prefab, so only its copies enter the scene.
        var g = Engine.Prefab(Obj(name));
        g.AddComponent<DestoryObject>().destoryTime = 0.5f;
        return g;
    }

    static void Title()
    {
        // Status reads this object's AudioSource for the music column.
        var bgm = Obj("BGMManager");
        bgm.AddComponent<AudioSource>();
        var sound = bgm.AddComponent<SoundManager>();
        sound.normal = new AudioClip("normal");
        sound.battle = new AudioClip("battle");
        sound.pvp = new AudioClip("pvp");
        sound.BtnSE = new AudioClip("button");
        Obj("BKManager").AddComponent<AudioSource>();

        var music = Ui("MusicSwitch");
        music.AddComponent<Toggle>();
        // The same Animator is given to the script and left on the object, where Status reads its
        // On bool.
        music.AddComponent<SwitchAnimation>().animator = music.AddComponent<Animator>();
        var se = Ui("SoundSwitch");
        se.AddComponent<Toggle>();
        se.AddComponent<SwitchAnimationSS>().animator = se.AddComponent<Animator>();

        var canvas = Ui("Canvas");
        var spawner = canvas.AddComponent<MokuSpawinManager>();
        // Copies keep the moku tag, which is what title-platforms in the status line counts.
        spawner.MokuPrefab = Engine.Prefab(Ui("TitleMoku"));
        spawner.MokuPrefab.tag = "moku";
        spawner.CanvasObject = canvas;
        spawner.MaxYPointNumber = 200;

        // sl starts inactive, so Find and the logo column skip it until something activates it.
        Obj("LoGo").AddComponent<LoGo>().sl = Ui("sl", false);

        var gauge = Ui("Gauge").AddComponent<UIrotate>();
        gauge.img = gauge.gameObject.AddComponent<Image>();
        gauge.button = (RectTransform)Ui("Needle").transform;
        gauge.hp = 50;
        MainCamera();
    }

    static void Game(string scene)
    {
        var cam = MainCamera();
        var player = Obj("Player", 0, 1);
        player.tag = "Player";
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>();
        var p = player.AddComponent<Player>();
        p.Max = 3;
        p.GravityScale = 1;
        p.roketMoveSpeed = 1;
        p.HenSinKutuPower = 1.2f;
        p.KamenLowSpeed = true;
        p.JumpSound = new AudioClip("jump");
        p.DownSound = new AudioClip("down");
        p.SE = Obj("SE", 0, 0, player.transform).AddComponent<AudioSource>();
        // The feet box is 0.7 × 0.1 and 0.38 below the centre. The larger 1.2 box starts disabled,
        // and the trigger circle counts as a 1.04 square in the stub's box overlap test.
        p.c2d = Box(player, 0.7f, 0.1f);
        p.c2d.offset = new Vector2(0, -0.38f);
        p.c2d2 = Box(player, 1.2f, 1.2f);
        p.c2d2.enabled = false;
        p.cc2d = player.AddComponent<CircleCollider2D>();
        p.cc2d.radius = 0.52f;
        p.cc2d.isTrigger = true;
        // An inactive child; Status lists Muteki once it is active.
        p.Muteki = Obj("Muteki", 0, 1, player.transform, false);
        p.CharacterImages = new Sprite[6];
        for (int i = 0; i < 6; i++) p.CharacterImages[i] = new Sprite("player" + i);
        // Parented to the camera at x = ±3.2, so the walls rise with it.
        p.Walls = new[] { Obj("WallLeft", -3.2f, 0, cam.transform), Obj("WallRight", 3.2f, 0, cam.transform) };
        p.CoolDownObject = Ui("CoolDown");
        p.CoolDownImage = Ui("CoolDownImage");
        p.CoolDownImage.AddComponent<Image>();
        // These arrays are positional, so their entries stay in the order listed.
        p.ItemEffect = new[] { Effect("GetEffect"), Effect("BalloonEffect"), Effect("TimeStopEffect"), Effect("KutuEffect"), Effect("RoketEffect"), Effect("KamenEndEffect") };
        p.itemObjects = new[] { Ui("TimeStopIcon", false), Ui("BalloonIcon", false), Ui("KutuIcon", false), Ui("RoketIcon", false) };

        var point = Ui("PointText");
        point.AddComponent<Text>();
        p.pointController = point.AddComponent<PointController>();
        p.pointController.Player = player.transform;
        // num is 0 for Start and 1 for EasyMode and DoubleGame.
        p.pointController.num = scene == "Start" ? 0 : 1;

        var gameOver = Ui("GameOver", false);
        p.GameOver = gameOver.AddComponent<Text>();
        gameOver.AddComponent<Animator>();
        p.pauseButton = Ui("PauseButton");
        p.ReviewWindowObj = Ui("ReviewWindow", false);
        var replay = Ui("RePlayButton", false);
        var panel = Ui("Panel");
        p.StopButton = Ui("StopButton", false);
        p.HighScoreImage = Ui("HighScoreImage", false);
        // Both screens share the same game-over, replay, pause, panel and review objects.
        // Host.Frame drives them once they become active.
        foreach (var over in new[] { p.StopButton, p.HighScoreImage })
        {
            over.AddComponent<Animator>();
            var text = over.AddComponent<TextAnimationController>();
            text.GameOver = gameOver;
            text.RePlayButton = replay;
            text.PauseButton = p.pauseButton;
            text.image = panel;
            text.ReviewWindowObj = p.ReviewWindowObj;
        }

        // The ground has no Rigidbody2D, so it only touches objects that are simulated, such as
        // the player.
        var ground = Obj("Ground", 0, 0);
        ground.tag = "moku";
        Box(ground, 6, 0.2f);
        var land = ground.AddComponent<Platform>();
        land.effectObject = Effect("LandEffect");
        land.jumpForce = 7;

        var level = Obj("LevelGenerator").AddComponent<LevelGenerator>();
        level.PlayerPos = player.transform;
        level.JumpSpeed = 7;
        level.SpwanTime = 10;
        level.minX = -2;
        level.maxX = 2;
        level.platformPrefab = new GameObject[9];
        // Widths run from 1.2 for moku0 down to 0.8 for moku8; moku1, 3, 5 and 7 move, and moku6
        // breaks away after its timer.
        for (int i = 0; i < 9; i++)
        {
            var moku = Engine.Prefab(Obj("moku" + i));
            moku.tag = "moku";
            moku.AddComponent<SpriteRenderer>();
            Box(moku, 1.2f - i * 0.05f, 0.2f);
            moku.AddComponent<Platform>().effectObject = land.effectObject;
            if (i % 2 == 1) moku.AddComponent<Move>().c = new Color(1, 0.6f, 0.6f);
            if (i == 6) moku.AddComponent<KireruAuto>();
            level.platformPrefab[i] = moku;
        }
        level.items = new GameObject[5];
        string[] tags = { "muteki", "balloon", "timestop", "kutu", "roket" };
        // The tags match the item list in Host.Status, and each item gets a 0.5 trigger box so
        // that pickups are reported as triggers.
        for (int i = 0; i < 5; i++)
        {
            level.items[i] = Engine.Prefab(Obj(tags[i]));
            level.items[i].tag = tags[i];
            Box(level.items[i], 0.5f, 0.5f, true);
        }
        // Live copies of this prefab are the objects Host.Frame moves down.
        level.doron = Engine.Prefab(Obj("doron"));
        level.doron.tag = "doron";

        // adUnitId is left unset; the ad stub ignores it.
        Obj("ADMANAGER").AddComponent<admob>();
        var controller = cam.AddComponent<CameraController>();
        controller.target = player.transform;
        controller.levelGenerator = level;

        // A live trigger at (-1.5, 8), listed as flag among the status items.
        var flag = Obj("Flag", -1.5f, 8);
        flag.tag = "flag";
        Box(flag, 0.5f, 0.5f, true);
        // A bare object with no components.
        Obj("butu", 2, 3);
    }
}
