/*
 * Builds the Splash, MainMenu and Gameplay scenes in code and registers each builder with Engine
 * under its scene name, so that a load runs the builder at the end of a frame. Each builder adds
 * the sound and advert managers, then its own objects through Make, and fills each script's fields
 * right after adding it. Builders run while Engine is building, so no Awake or OnEnable fires
 * before the whole scene exists and its fields are set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code, as the Unity scenes would hold them: the objects, their scripts,
/// fields, tags and boxes; no art, and each sound a blank placeholder clip.
/// </summary>
public static class Scenes
{
    /// <summary>UIManager's enableTesting checkbox in the game scene.</summary>
    public static bool testing;

    public static void Register()
    {
        Engine.Register("Splash", () =>
        {
            Managers();
            Make("Splash").AddComponent<SplashScreen>().splashImage = Make("SplashImage").AddComponent<Image>();
        });
        Engine.Register("MainMenu", () =>
        {
            Managers();
            Make("MainMenu").AddComponent<MainMenuManager>().privacyPolicy = Make("PrivacyPolicy", active: false);
        });
        Engine.Register("Gameplay", Gameplay);
    }

    /// <summary>
    /// The parent is set before the local position and scale because this SetParent keeps the world
    /// placement and rewrites the local values. Setting them afterwards makes the given values
    /// relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3? position = null, Vector3? scale = null, string tag = "Untagged", bool active = true)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent);
        o.transform.localPosition = position ?? Vector3.zero;
        o.transform.localScale = scale ?? Vector3.one;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Each scene builds a fresh pair of managers. AdManager's Awake destroys every copy after the
    /// first and marks its object kept, so only the first advert manager outlives later loads.
    /// </summary>
    static void Managers()
    {
        var o = Make("SoundManager");
        // Each call adds another source to the same SoundManager object, with its clip named for
        // its role; Host prints these names under music and sounds.
        AudioSource Source(string clip)
        {
            var source = o.AddComponent<AudioSource>();
            source.clip = new AudioClip(clip);
            return source;
        }
        var sound = o.AddComponent<StickHeroSoundManager>();
        sound.stickCreationSound = Source("stickCreation");
        sound.stickLandingSound = Source("stickLanding");
        sound.PerfectLandingSound = Source("perfectLanding");
        sound.GameOverSound = Source("gameOver");
        sound.swipeSource = Source("swipe");
        sound.buttonClickSource = Source("buttonClick");
        sound.musicSource = Source("music");
        sound.mainMenuClip = new AudioClip("mainMenu");
        sound.gameplayClip = new AudioClip("gameplay");
        Make("AdManager").AddComponent<AdManager>();
    }

    /// <summary>y = 0 is the towers' top and z = -2 holds all that touches.</summary>
    static void Gameplay()
    {
        Managers();
        var player = Make("Player", position: new Vector3(0, 0, -2), tag: "Player");
        player.AddComponent<Hero>();
        player.AddComponent<Rigidbody>().isKinematic = true;
        // On the player at y = 0, this box spans y = 0.02 to 1.00. That keeps it just clear of a
        // tower top, which spans y = −0.10 to 0.
        var box = player.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.51f, 0);
        box.size = new Vector3(0.5f, 0.98f, 1);
        Make("Model", player.transform).AddComponent<Animator>();

        var stick = Make("Stick", position: new Vector3(0.35f, 0, -2), scale: new Vector3(0.1f, 1, 1));
        var end = Make("StickEnd", stick.transform, new Vector3(0, 1, 0), new Vector3(1, 0.05f, 1), "Stick");
        end.AddComponent<BoxCollider>();
        end.AddComponent<Stick>();
        // The stick starts at zero length. Its end sits at local y = 1, so the end's world height
        // equals the stick's y scale.
        stick.transform.localScale = new Vector3(0.1f, 0, 1);

        var tower = Make("Tower", position: new Vector3(0, 0, -2), active: false);
        var body = Make("Body", tower.transform, new Vector3(0.5f, -2, 0), new Vector3(1, 4, 1));
        // Inside the 4-high body, Side spans world y = −4.00 to −0.10 and Top spans −0.10 to 0,
        // both x = 0 to 1 past the tower's own x. The overlap test is strict, so their shared face
        // is not a contact.
        Make("Side", body.transform, new Vector3(0, -0.0125f, 0), new Vector3(1, 0.975f, 1), "TowerSide").AddComponent<BoxCollider>();
        Make("Top", body.transform, new Vector3(0, 0.4875f, 0), new Vector3(1, 0.025f, 1), "TowerTop").AddComponent<BoxCollider>();
        tower.AddComponent<Tower>().perfectLandingPointPosition = Make("Centre", tower.transform, new Vector3(0.5f, 0, 0)).transform;
        // At y = −10 the marker overlaps none of the boxes placed near y = 0.
        var perfect = Make("PerfectLanding", position: new Vector3(0, -10, -2), scale: new Vector3(0.2f, 0.1f, 1), tag: "PerfectLanding");
        perfect.AddComponent<BoxCollider>();

        var manager = Make("GameManager");
        manager.AddComponent<Game_Event_Manager_Master>();
        manager.AddComponent<Game_Manager_Master>().player = player;
        var spawner = manager.AddComponent<TowerSpawner>();
        spawner.tower = tower;
        spawner.perfectLandingPoint = perfect;
        spawner.heroPosition = Make("HeroPosition");
        spawner.stickPosition = Make("StickPosition");
        spawner.offset2 = new Vector3(-0.35f, 0, 0);
        spawner.stickOffset = 0.35f;
        manager.AddComponent<StickCreator>().stick = stick;
        var ui = manager.AddComponent<UIManager>();
        ui.gameOverPanel = Make("GameOverPanel", active: false);
        ui.scoreText = Make("Score", ui.gameOverPanel.transform).AddComponent<Text>();
        ui.highestScoreText = Make("Best", ui.gameOverPanel.transform).AddComponent<Text>();
        ui.inGameScoreText = Make("InGameScore").AddComponent<Text>();
        ui.inGameScoreText.text = "0";
        ui.perfectLandingText = Make("Perfect", active: false).AddComponent<Text>();
        ui.enableTesting = testing;
        // Host reads testingObjects[0], so the array needs this one object.
        ui.testingObjects = new[] { Make("Testing", active: false) };

        var camera = Make("Main Camera", position: new Vector3(12, 1, -10), tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<HeroCamera>().distanceOffset = new Vector3(12, 0, 0);
        var hint = Make("Hint");
        hint.AddComponent<Text>().text = "Hold to grow the stick";
        hint.AddComponent<DisableObjectAfterTime>();
    }
}
