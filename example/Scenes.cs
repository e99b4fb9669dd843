// The engine's part: builds in code what the "Home" and "GamePlay" scenes and their prefabs hold
// (no scene files are written; sprites and sounds are blank placeholders). World coordinates are
// screen pixels, origin bottom-left, screen 1080 x 1920.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Order matters: kindOfBall k shows sprites[k - 1], so "White" is 1 and "Blue" is 6.
    /// </summary>
    static readonly string[] colours = { "White", "Red", "Yellow", "Pink", "Green", "Blue" };

    public static void Register()
    {
        SceneManager.Register("Home", BuildHome);
        SceneManager.Register("GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent, 0, 0).AddComponent<T>();
    }

    static void BuildHome()
    {
        Add<CoinController>("CoinController", null);
        Add<LeaderBoardController>("LeaderBoardController", null);
        Add<StoreManager>("StoreManager", null);
        Add<UnityAds>("UnityAds", null);
        C_HomeScreenController home = Add<C_HomeScreenController>("HomeScreen", null);
        Transform canvas = home.transform;
        home.coin_Text = Add<Text>("Coins", canvas);
        home.purchaseButton = Add<Button>("PurchaseNoAds", canvas);
        // InAppBtn is the purchase button's own object.
        home.InAppBtn = home.purchaseButton.gameObject;
        home.selectionBtn1 = Add<Image>("Option0Selected", canvas).gameObject;
        home.img1 = Add<Image>("Option0Tick", canvas);
        home.selectionBtn2 = Add<Image>("Option1Selected", canvas).gameObject;
        home.img2 = Add<Image>("Option1Tick", canvas);
        // These buttons carry no listeners; Program.Click calls methods on behaviours by name, not
        // through them.
        foreach (string button in new[] { "SelectOption", "playButton", "leaderBoardIOSButton", "leaderBoardAndroidButton", "shareFBButton", "openMoreAppsURL", "openAppURL" })
        {
            Add<Button>(button, canvas);
        }
    }

    static void BuildGamePlay()
    {
        Sprite[] sprites = new Sprite[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            sprites[i] = new Sprite { name = colours[i] };
        }
        AudioClip sound = new AudioClip { name = "Burst" };
        GameObject explosion = Make("Explosion", null, 0, 0);
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<UnScaleTimeParticleSystem>();
        // Taken out of the scene, the prefab itself never runs Start or Update and is not hit by
        // physics; only its copies are.
        Engine.Prefab(explosion);

        C_GamePlayController controller = Add<C_GamePlayController>("GamePlayController", null);
        controller.enemy = Ball<Enemy>("Enemy", sprites, sound, explosion);
        controller.score_Text = Add<Text>("Score", controller.transform);
        controller.losePanel = Add<Image>("LosePanel", controller.transform).gameObject;
        Add<Button>("ShowRewardedVideo", controller.losePanel.transform);
        // The panel starts hidden; Lose shows it.
        controller.losePanel.SetActive(false);

        // The holders above the first row: the top row hangs from their slots, which also catch a
        // ball reaching the top.
        controller.enemies_Group = Make("Enemies_Group", null, 540, 1800).transform;
        // Ten holders at x -450 to 450; a slot 50 to either side and 90 below puts their slots at
        // group x -500 to 500 in steps of 100, at y 0, where the top row's balls sit.
        for (float x = -450; x <= 450; x += 100)
        {
            Transform holder = Make("Holder", controller.enemies_Group, x, 90).transform;
            Slot<C_AvoidBottomLR>(holder, "LeftEnemy", -50, -90);
            Slot<C_AvoidBottomLR>(holder, "RightEnemy", 50, -90);
        }

        // The player stands at y 150; a tap at or below that line fires nothing.
        GameObject player = Make("Player", null, 540, 150);
        player.tag = "Player";
        player.AddComponent<Image>();
        C_Player shooter = player.AddComponent<C_Player>();
        GameObject playerClone = Ball<CloneBall>("Player_Clone", sprites, sound, explosion);
        playerClone.GetComponent<CloneBall>().limitvelocity = 1500f;
        // Unlike enemies, the fired ball is not kinematic, so each physics step moves it by its
        // velocity.
        playerClone.GetComponent<Rigidbody2D>().isKinematic = false;
        shooter.player_Clone = playerClone;
        shooter.enemies_Group = controller.enemies_Group;
        Sprites(shooter, sprites);

        // Each wall is 100 wide, just outside the screen: GroundLeft spans x -100 to 0,
        // GroundRight 1080 to 1180. As solid colliders they give a ball OnCollision, not
        // OnTrigger.
        Box("GroundLeft", -50, 960, 100, 1920, false);
        Box("GroundRight", 1130, 960, 100, 1920, false);
        // A thin trigger across the full width at y 350.
        Box("DeadLine", 540, 350, 1080, 10, true).AddComponent<FollowPlayer>();
    }

    /// <summary>The six ball sprites, in kindOfBall order, on the script of Enemy, CloneBall or C_Player.</summary>
    static void Sprites(dynamic script, Sprite[] sprites)
    {
        script.image1 = sprites[0];
        script.image2 = sprites[1];
        script.image3 = sprites[2];
        script.image4 = sprites[3];
        script.image5 = sprites[4];
        script.image6 = sprites[5];
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject box = Make(name, null, x, y);
        // Tag and name are the same, so scripts can tell the boxes apart by tag.
        box.tag = name;
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Slot<T>(Transform parent, string tag, float x, float y) where T : Component, new()
    {
        GameObject slot = Make(tag, parent, x, y);
        slot.tag = tag;
        slot.AddComponent<T>();
        CircleCollider2D collider = slot.AddComponent<CircleCollider2D>();
        collider.radius = 30;
        collider.isTrigger = true;
        return slot;
    }

    /// <summary>
    /// The "Enemy" and "Player_Clone" prefabs: a ball with its scan trigger and four slot triggers.
    /// </summary>
    static GameObject Ball<T>(string name, Sprite[] sprites, AudioClip sound, GameObject explosion) where T : Component, new()
    {
        GameObject ball = Make(name, null, 0, 0);
        ball.AddComponent<Image>();
        // Body radius 50 is half of widthEnemy. The scan's 60 overlaps any ball whose centre is
        // within 110: a side neighbour at 100 and one in the next row at about 103 (50 across, 90
        // down), but no ball further out.
        ball.AddComponent<CircleCollider2D>().radius = 50;
        // Kinematic, so the physics step never moves enemies; they move only with their group.
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        dynamic script = ball.AddComponent<T>();
        GameObject scan = Make("Scan", ball.transform, 0, 0);
        C_Scan scanner = scan.AddComponent<C_Scan>();
        scanner.parent = ball;
        // Only one of these is set; the other is null, depending on T.
        scanner.parent_Enemy_C = ball.GetComponent<Enemy>();
        scanner.parent_CloneBall_C = ball.GetComponent<CloneBall>();
        CircleCollider2D scanCollider = scan.AddComponent<CircleCollider2D>();
        scanCollider.radius = 60;
        scanCollider.isTrigger = true;
        script.scan_Trigger = scan;
        // Bottom slots sit 50 across and 90 down, where a ball of the next row goes; beside slots
        // sit 100 to each side, in the same row.
        script.bottomLeft_Trigger = Slot<C_AvoidBottomLR>(ball.transform, "LeftEnemy", -50, -90);
        script.bottomRight_Trigger = Slot<C_AvoidBottomLR>(ball.transform, "RightEnemy", 50, -90);
        script.besideLeft_Trigger = Slot<C_AvoidBesideLR>(ball.transform, "LeftBeside", -100, 0);
        script.besideRight_Trigger = Slot<C_AvoidBesideLR>(ball.transform, "RightBeside", 100, 0);
        Sprites(script, sprites);
        script.destroySound = sound;
        script.explosion = explosion;
        Engine.Prefab(ball);
        return ball;
    }
}
