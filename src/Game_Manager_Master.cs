/*
 * Runs each round. OnEnable hands the event hub on this object to the hero and subscribes this
 * manager's handlers. A stick landing or a perfect landing arms canMoveToNextTower. When the hero
 * then reaches the tower, it adds to the score, repositions the hero and stick, spawns the next
 * tower, starts the camera follow and reopens stick input. Game over saves a higher best score and
 * shows an ad every third time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class Game_Manager_Master : MonoBehaviour
{
    private bool canMoveToNextTower, playerReachedTower,perfectLanding;

     public GameObject player;

     private StickCreator stickCreator;

     private Hero hero;

     private HeroCamera heroCamera;

     private TowerSpawner towerSpawner;

     private Game_Event_Manager_Master gameEvent_Manager_Master;


     private int score;

     /// <summary>
     /// Static, so the count survives the scene reloads done by Restart and counts game overs
     /// across rounds.
     /// </summary>
     private static int  adCount = 0;

    private void OnEnable() {

        gameEvent_Manager_Master = GetComponent<Game_Event_Manager_Master>();
        // The Hero setter subscribes the hero's own handlers, so this must run before any of those
        // events fire.
        player.GetComponent<Hero>().GameEventManager_Master = gameEvent_Manager_Master;
        heroCamera = Camera.main.GetComponent<HeroCamera>();
        towerSpawner = GetComponent<TowerSpawner>();
        hero = player.GetComponent<Hero>();
        stickCreator = gameEvent_Manager_Master.GetComponent<StickCreator>();
        gameEvent_Manager_Master.gameOver_Event+=GameOver;
        gameEvent_Manager_Master.heroReachedTower_Event+=TowerReached;
        gameEvent_Manager_Master.canMoveToNextTower_Event+=CanMoveToNextTower;
        gameEvent_Manager_Master.perfectLanding_Event+=PerfectLanding;
        gameEvent_Manager_Master.cameraFollowComplete_Event +=CameraFollowComplete;
    }
    
    private void Start() {
        StickHeroSoundManager.instance.PlayGamePlayMusic();
        score = 0;
        gameEvent_Manager_Master.spawnTower_Event();
    }

    void GameOver()
    {
        // A missing key yields 0, so the first positive score is always stored.
        int highestScore = PlayerPrefs.GetInt("HighestScore");
        
        if(score>highestScore)
        {
            PlayerPrefs.SetInt("HighestScore",score);
        }

        adCount++;

        // Example: game overs 1 and 2 only count; the third shows an ad and resets the count to 0.
        if(adCount == 3)
        {
            ShowAd(); 
            adCount = 0;
        }
    }

    public void ShowUnityAd()
    {
        if(Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public void ShowInterstitial()
    {
        AdManager.instance.show();
    }

    public void ShowBanner()
    {
        AdManager.instance.showBanner();
    }

    void ShowAd()
    {
        // With int arguments, Range(0,2) returns 0 or 1, so each ad path is picked about half the
        // time.
        int x = Random.Range(0,2);
        if(x==1)
        {
            ShowInterstitial();
        }
        else
        {
            ShowUnityAd();
        }
    }
     /// <summary>
     /// This handler adds one point and TowerReached adds another, so a perfect landing scores two.
     /// </summary>
     void PerfectLanding()
    {
        canMoveToNextTower = true;
        perfectLanding = true;
         score++;
    }

    void CanMoveToNextTower()
    {
        canMoveToNextTower = true;
    }

    void TowerReached()
    {
        // A reach counts only after a landing event has set the flag; otherwise it is ignored.
        if(canMoveToNextTower)
        {
            playerReachedTower = true;
            score++;
            hero.MoveHeroToNewTowerPoint();
            stickCreator.UpdateStickPosition();
            towerSpawner.SpawnTower();
            heroCamera.FollowHero();
            
            // Reopens stick creation and input for the next attempt, and clears the round flags so
            // the next reach needs a fresh landing event.
            stickCreator.RotationComplete = false;
            stickCreator.CanCreateStick = true;
            stickCreator.TakeInput = true;
            canMoveToNextTower = false;
            hero.CanMove = false;
            perfectLanding = false;
            playerReachedTower = false;
        }
    }
    void ResetTowerWhenReached()
    {
        canMoveToNextTower =false;
        playerReachedTower = false;
        perfectLanding = false;
    }

    void CameraFollowComplete()
    {
        
    }
    private void OnDisable() {
        gameEvent_Manager_Master.gameOver_Event-=GameOver;
        gameEvent_Manager_Master.heroReachedTower_Event-=TowerReached;
        gameEvent_Manager_Master.canMoveToNextTower_Event-=CanMoveToNextTower;
        gameEvent_Manager_Master.perfectLanding_Event-=PerfectLanding;
        gameEvent_Manager_Master.cameraFollowComplete_Event -=CameraFollowComplete;
    }

    public void Restart()
    {
        StickHeroSoundManager.instance.PlayButtonClickSound();
        // The game-over panel sets timeScale to 0, so it is restored before the scene reloads.
        Time.timeScale = 1;
        SceneManager.LoadScene("Gameplay");
    }

    public void GoToMainMenu()
    {
        StickHeroSoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("MainMenu");
    }

    public bool GetCanMoveToNextTower
    {
        set
        {
            canMoveToNextTower = value;
        }
        get
        {
            return canMoveToNextTower;
        }
    }

    public bool GetPlayerReachedTower
    {
        set
        {
            playerReachedTower = value;
        }
        get
        {
            return playerReachedTower;
        }
    }

    public bool GetPerfectLanding
    {
        set
        {
            perfectLanding = value;
        }
        get
        {
            return perfectLanding;
        }
    }
    
    public int Score
    {
        set
        {
            score = value;
        }
        get
        {
            return score;
        }
    }
}
