/*
 * Updates on-screen text from hub events. It shows the score after each tower reach and a
 * perfect-landing label for one second. Two seconds after game over, it shows a paused panel with
 * the final and best scores. Testing objects are switched on when enableTesting is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{

    Game_Event_Manager_Master gameEventManager_Master;

    Game_Manager_Master gameManager_Master;
    public GameObject gameOverPanel;

    public Text scoreText,highestScoreText,inGameScoreText,perfectLandingText;

    [Header("Testing")]
    public bool enableTesting;
    public GameObject[] testingObjects;

    private void OnEnable() {
        if(enableTesting)
        {
           foreach(GameObject obj in testingObjects)
           {
               obj.SetActive(true);
           }
        }
        // The hub and the manager must sit on this same GameObject.
        gameEventManager_Master = GetComponent<Game_Event_Manager_Master>();
        gameManager_Master = gameEventManager_Master.GetComponent<Game_Manager_Master>();
        gameEventManager_Master.perfectLanding_Event+=PerfectLanding;
        gameEventManager_Master.gameOver_Event+=GameOver;
        gameEventManager_Master.heroReachedTower_Event+=UpdateScoreWhenHeroReachedTower;
    }

    void GameOver()
    {
       // Invoke counts scaled time, so this relies on timeScale staying above zero until the panel
       // pauses the game.
       Invoke("GameOverAfterSeconds",2);
    }

    void PerfectLanding()
    {
        perfectLandingText.gameObject.SetActive(true);
        Invoke("DisablePerfectLandingText",1);
    }

    void DisablePerfectLandingText()
    {
        perfectLandingText.gameObject.SetActive(false);
    }

    void GameOverAfterSeconds()
    {
        // Pauses the game; Restart sets timeScale back to 1.
        Time.timeScale = 0;
        scoreText.text = gameManager_Master.Score.ToString();
        // By now Game_Manager_Master's GameOver handler has run, so a new best score is already
        // stored.
        highestScoreText.text = PlayerPrefs.GetInt("HighestScore").ToString();
        gameOverPanel.SetActive(true);
    }
    void UpdateScoreWhenHeroReachedTower()
    {
        inGameScoreText.text = gameManager_Master.Score.ToString();
    }
    private void OnDisable() {
        gameEventManager_Master.gameOver_Event-=GameOver;
        gameEventManager_Master.heroReachedTower_Event-=UpdateScoreWhenHeroReachedTower;
        gameEventManager_Master.perfectLanding_Event-=PerfectLanding;
    }
}
