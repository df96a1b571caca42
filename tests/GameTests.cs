using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes the example builds, on the real clock, like a player: one test a job, then the
/// rules the jobs rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The static constructor runs once, before the first test touches the class, so the scenes are
    /// registered before any Load call.
    /// </summary>
    static GameTests() => Scenes.Register();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and undoes what
    /// earlier tests leave behind: a game over freezes time at 0, and the testing test turns the
    /// testing switch on.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Scenes.testing = false;
    }

    /// <summary>
    /// Each of these properties looks its objects up again on every read, so they follow the
    /// current scene after a load or restart. Tower moves on to the hero's next tower after a
    /// landing.
    /// </summary>
    static UIManager UI => Host.Find<UIManager>();
    static Transform Player => Host.Find<Game_Manager_Master>().player.transform;
    static Transform Stick => Host.Find<StickCreator>().stick.transform;
    static Transform Tower => Player.GetComponent<Hero>().CurrentTower.transform;
    /// <summary>
    /// The hero counts as fallen once its Rigidbody is no longer kinematic, that is, once physics
    /// has taken it over.
    /// </summary>
    static bool Fallen => !Player.GetComponent<Rigidbody>().isKinematic;

    static void Load(string scene)
    {
        // Each load is followed by a zero-length Run, and callers read the new scene's objects
        // only after that.
        SceneManager.LoadScene(scene);
        Host.Run(0);
    }

    static void Play()
    {
        Load("MainMenu");
        Host.Click("Play");
        // The click loads Gameplay, and this second zero-length Run lets that scene come up before
        // the test reads from it.
        Host.Run(0);
    }

    /// <summary>Holds the button until the stick's end reaches x, then releases it.</summary>
    static void GrowTo(float x)
    {
        // The stick grows along its local y axis, so its far end is position.x plus localScale.y.
        // For example, a stick at x 0.5 with length 0.2 ends at 0.7, and a target of 0.8 keeps the
        // frames coming. The release can overshoot by up to one frame's growth.
        Engine.button = true;
        Engine.Frame(true);
        while (Stick.position.x + Stick.localScale.y < x) Engine.Frame();
        Engine.button = false;
        // One frame with the button up lets the game see the release.
        Engine.Frame();
    }

    /// <summary>
    /// Frames are polled against real time, not game time, with a 12-second default limit. done is
    /// checked once more on return, so a condition first met on the last frame still counts.
    /// </summary>
    static bool Until(Func<bool> done, double seconds = 12)
    {
        var clock = Stopwatch.StartNew();
        Engine.Frame(true);
        while (!done() && clock.Elapsed.TotalSeconds < seconds) Engine.Frame();
        return done();
    }

    [Fact]
    public void Splash_OpensTheMenuAfterFourSeconds()
    {
        Load("Splash");
        // The scene is still Splash at 3.7 s and becomes MainMenu within one more second, which
        // puts the switch between 3.7 s and about 4.7 s.
        Host.Run(3.7);
        Assert.Equal("Splash", Engine.scene);
        Assert.True(Until(() => Engine.scene == "MainMenu", 1));
    }

    [Fact]
    public void Menu_ShowsTheNoticeOnAFirstRunOnly_AndOnItsButton()
    {
        // Setting Policy to 0 makes this a first run. The second load finds the notice hidden, so
        // the first visit must change the pref.
        PlayerPrefs.SetInt("Policy", 0);
        Load("MainMenu");
        Assert.True(Host.Find<MainMenuManager>().privacyPolicy.activeSelf);
        var music = StickHeroSoundManager.instance.musicSource;
        Assert.True(music.isPlaying);
        Assert.Equal("mainMenu", music.clip.name);

        Load("MainMenu");
        var notice = Host.Find<MainMenuManager>().privacyPolicy;
        Assert.False(notice.activeSelf);
        Host.Click("ShowPrivacyPolicy");
        Assert.True(notice.activeSelf);
    }

    [Fact]
    public void Menu_OpensLinks_QuitsOnTheBackKey_AndPlays()
    {
        Load("MainMenu");
        Host.Click("RateUs");
        Assert.StartsWith("market://", Application.openedURL);
        Host.Click("OpenPrivacyPolicyLink");
        Assert.StartsWith("https://", Application.openedURL);

        // Resetting the flag first proves that the Escape key is what sets it.
        Application.quit = false;
        Engine.Press(KeyCode.Escape);
        Host.Run(0);
        Assert.True(Application.quit);

        // Time is frozen before Play so the test can show that Play sets it back to 1.
        Time.timeScale = 0;
        Host.Click("Play");
        Host.Run(0);
        Assert.Equal("Gameplay", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameStart_PlacesTheFirstTower_AndHidesTheHint()
    {
        Play();
        Assert.Equal("gameplay", StickHeroSoundManager.instance.musicSource.clip.name);
        Assert.Equal("0", UI.inGameScoreText.text);
        Assert.False(UI.testingObjects[0].activeSelf);
        // The tower's position.x is its left edge, because the perfect-landing marker sits at left
        // + width / 2, its centre. The final argument of Assert.Equal is a precision of three
        // decimal places.
        float left = Tower.position.x, width = Tower.localScale.x;
        Assert.InRange(left - Player.position.x, 2, 5);
        Assert.InRange(width, 0.9f, 3);
        Assert.Equal(left + width / 2, GameObject.FindGameObjectWithTag("PerfectLanding").transform.position.x, 3);

        var hint = GameObject.Find("Hint");
        // The hint is visible at 4.7 s and hidden by 5.3 s.
        Host.Run(4.7);
        Assert.True(hint.activeSelf);
        Host.Run(0.6);
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void Stick_GrowsWithItsSoundOnce_ThenTipsOver_AndTheHeroWalks()
    {
        Play();
        var sound = StickHeroSoundManager.instance.stickCreationSound;
        // Clearing the list first means Contains sees only sounds played in this test.
        AudioSource.played.Clear();
        Engine.button = true;
        Host.Run(0.5);
        Assert.True(sound.isPlaying);
        Engine.button = false;
        Host.Run(0);
        Assert.False(sound.isPlaying);
        Assert.Contains(sound, AudioSource.played);
        var length = Stick.localScale.y;
        // Half a second of holding gives a length of 0.4 to 0.6, about one unit per second.
        Assert.InRange(length, 0.4f, 0.6f);
        int rotated = 0;
        Host.Find<Game_Event_Manager_Master>().stickRotated_Event += () => rotated++;

        // Pressing while the stick tips or the hero walks must leave the stick's length unchanged.
        Host.Hold(0.3);
        Assert.Equal(length, Stick.localScale.y);
        Assert.True(Until(() => Player.position.x > 0, 3));
        Assert.Equal(270, Stick.eulerAngles.z);
        Host.Run(0.1);
        Assert.Equal(1, rotated);
    }

    [Fact]
    public void Landing_Scores_MovesHeroStickAndCamera_AndPlacesTheOtherTower()
    {
        Play();
        var first = Tower;
        float right = first.position.x + first.localScale.x;
        int followed = 0;
        Host.Find<Game_Event_Manager_Master>().cameraFollowComplete_Event += () => followed++;
        // The stick ends 0.15 past the tower's left edge, so it lands on the tower but not on its
        // centre, and the landing scores one point.
        GrowTo(first.position.x + 0.15f);
        Assert.True(Until(() => UI.inGameScoreText.text == "1"));
        // The hero stops 0.35 short of the right edge, and the stick moves to that edge at zero
        // length, ready for the next round.
        Assert.Equal(right - 0.35f, Player.position.x, 3);
        Assert.Equal(right, Stick.position.x, 3);
        Assert.Equal(0, Stick.localScale.y);
        Assert.NotSame(first, Tower);
        Assert.True(first.gameObject.activeSelf);
        Assert.InRange(Tower.position.x - Player.position.x, 2, 5);
        // The camera settles 12 units to the right of the hero, within 0.05.
        Assert.True(Until(() => Math.Abs(Camera.main.transform.position.x - Player.position.x - 12) < 0.05f, 3));
        Assert.True(Until(() => followed == 1, 3));

        Host.Hold(0.3);
        Assert.True(Stick.localScale.y > 0.2f);
    }

    [Fact]
    public void PerfectLanding_ScoresTwo_ShowsItsTextForASecond_AndTheBestIsSavedWhenBeaten()
    {
        PlayerPrefs.SetInt("HighestScore", 0);
        Play();
        var text = UI.perfectLandingText.gameObject;
        // Ending at the tower's centre gives a perfect landing. The text is still shown at 0.8 s
        // and gone by 1.2 s.
        GrowTo(Tower.position.x + Tower.localScale.x / 2);
        AudioSource.played.Clear();
        Assert.True(Until(() => text.activeSelf));
        Assert.Contains(StickHeroSoundManager.instance.PerfectLandingSound, AudioSource.played);
        Host.Run(0.8);
        Assert.True(text.activeSelf);
        Host.Run(0.4);
        Assert.False(text.activeSelf);
        Assert.True(Until(() => UI.inGameScoreText.text == "2"));

        // A 0.2-unit stick falls short, so the round ends, and the best of 2 is saved.
        Host.Hold(0.2);
        Assert.True(Until(() => Fallen));
        Assert.Equal(2, PlayerPrefs.GetInt("HighestScore"));
    }

    [Fact]
    public void Miss_ATooLongStickEndsTheRound_AndAnUnbeatenBestIsKept()
    {
        PlayerPrefs.SetInt("HighestScore", 5);
        Play();
        // The stick reaches 0.3 past the tower's right edge, so the hero walks off its end.
        GrowTo(Tower.position.x + Tower.localScale.x + 0.3f);
        AudioSource.played.Clear();
        Assert.True(Until(() => Fallen));
        Assert.Contains(StickHeroSoundManager.instance.GameOverSound, AudioSource.played);
        Host.Run(0.5);
        Assert.InRange(Stick.eulerAngles.z, 180, 260);
        // The panel is still hidden 1.7 s after the fall and appears within the next second,
        // showing score 0 and the kept best of 5.
        Host.Run(1.2);
        Assert.False(UI.gameOverPanel.activeSelf);
        Assert.True(Until(() => UI.gameOverPanel.activeSelf, 1));
        Assert.Equal("0", UI.scoreText.text);
        Assert.Equal("5", UI.highestScoreText.text);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Flip_ATapWhileWalkingTurnsTheHero_AndUpsideDownItHitsTheTower()
    {
        Play();
        GrowTo(Tower.position.x + Tower.localScale.x / 2);
        Assert.True(Until(() => Player.position.x > 0));
        // Each zero-length hold is a tap while the hero walks, and each tap flips the sign of
        // localScale.y. After the third tap the hero walks upside down into the tower and falls
        // before reaching it, scoring nothing.
        Host.Hold(0);
        Assert.True(Player.localScale.y < 0);
        Host.Hold(0);
        Assert.True(Player.localScale.y > 0);
        Host.Hold(0);
        Assert.True(Until(() => Fallen));
        Assert.True(Player.position.x < Tower.position.x);
        Assert.Equal("0", UI.inGameScoreText.text);
    }

    [Fact]
    public void AfterGameOver_RestartPlaysAgain_AndTheMenuButtonGoesBack()
    {
        Play();
        // A 0.2-unit stick at the start misses, which brings up the game-over panel.
        Host.Hold(0.2);
        Assert.True(Until(() => UI.gameOverPanel.activeSelf));
        Host.Click("Restart");
        Host.Run(0);
        Assert.Equal("Gameplay", Engine.scene);
        Assert.Equal(1, Time.timeScale);
        Assert.False(UI.gameOverPanel.activeSelf);

        Host.Click("GoToMainMenu");
        Host.Run(0);
        Assert.Equal("MainMenu", Engine.scene);
        Assert.False(Host.Find<MainMenuManager>().privacyPolicy.activeSelf);
    }

    [Fact]
    public void Adverts_OneInThreeGameOvers_AndTheirButtons()
    {
        Play();
        Advertisement.shown.Clear();
        // Three missed rounds in a row produce exactly one advert, either interstitial or video.
        for (int round = 0; round < 3; round++)
        {
            Host.Hold(0.1);
            Assert.True(Until(() => Fallen));
            Host.Click("Restart");
            Host.Run(0);
        }
        Assert.Contains(Assert.Single(Advertisement.shown), new[] { "interstitial", "video" });

        Advertisement.shown.Clear();
        // Each button records its own advert, in the order it was clicked.
        Host.Click("ShowBanner");
        Host.Click("ShowInterstitial");
        Host.Click("ShowUnityAd");
        Assert.Equal(new[] { "banner", "interstitial", "video" }, Advertisement.shown);
    }

    [Fact]
    public void Managers_OneOfEachLivesAcrossSceneLoads()
    {
        Load("Splash");
        var sound = StickHeroSoundManager.instance;
        var adverts = AdManager.instance;
        Load("MainMenu");
        Load("Gameplay");
        // The managers made in Splash are the same instances after two more loads, and each
        // component is found on exactly one live object.
        Assert.Same(sound, StickHeroSoundManager.instance);
        Assert.Same(adverts, AdManager.instance);
        Assert.Single(Engine.objects, o => o.GetComponent<StickHeroSoundManager>() != null);
        Assert.Single(Engine.objects, o => o.GetComponent<AdManager>() != null);
    }

    [Fact]
    public void Testing_TheSwitchShowsTheTestingObjects()
    {
        // The switch is set before Play loads Gameplay; the constructor clears it again for the
        // other tests.
        Scenes.testing = true;
        Play();
        Assert.True(UI.testingObjects[0].activeSelf);
    }
}
