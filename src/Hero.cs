/*
 * Walks the hero across the stick and judges the landing. Game_Manager_Master assigns the event
 * hub through GameEventManager_Master, whose setter subscribes the handlers and fetches the
 * manager and the stick creator. After stickRotated_Event, a coroutine moves the hero right each
 * frame. Touching the stick trigger stops the hero and raises either heroReachedTower_Event or
 * game over. A click while moving flips the hero vertically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : MonoBehaviour
{
    private Game_Event_Manager_Master gameEventManager_Master;

    private Game_Manager_Master gameManager_Master;

    bool isMoving;

    private Tower currentTower;

    private Animator heroAnimator;

    public float playerMoveSpeed=5;

    private bool canMove = true;

    private StickCreator stickCreator;
    // Start is called before the first frame update
    void Start()
    {
        // The Animator sits on the first child, not on this object.
        heroAnimator = transform.GetChild(0).GetComponent<Animator>();
    }

    void Update()
    {
        SwapPosition();
    }

    void StartMoving()
    {
        canMove = true;
        // Started by name, so StopAllCoroutines in the trigger handler and in ResetHero can end
        // it.
        StartCoroutine("MovePlayerToNextTowerRoutine");
    }

    IEnumerator MovePlayerToNextTowerRoutine()
    {
        while(canMove)
        {
            isMoving=true;
            heroAnimator.SetFloat("RUN",0.2f);
            transform.Translate(Vector3.right*playerMoveSpeed*Time.deltaTime);
            // The walk also stops once the manager reports the tower reached.
            if(gameManager_Master.GetPlayerReachedTower)
            {
                break;
            }
            yield return null;
        }
        canMove = false;
        isMoving=false;
    }

     private void OnTriggerEnter(Collider other) {
         
         if(other.gameObject.tag=="Stick")
         {
             canMove = false;

             isMoving = false;
             StopAllCoroutines();
             heroAnimator.SetFloat("RUN",0);
             // Success needs a landing flag set by Stick's trigger and a finished rotation. For
             // example, if the stick touches neither a tower top nor the perfect zone, both flags
             // stay false and the game ends.
             if((gameManager_Master.GetCanMoveToNextTower ||gameManager_Master.GetPerfectLanding)&&stickCreator.RotationComplete)
             {
                gameEventManager_Master.heroReachedTower_Event();
                 StickHeroSoundManager.instance.PlayPerfectLandingSound();
             }
             else{
                 heroAnimator.SetFloat("RUN",0);
                   StickHeroSoundManager.instance.PlayGameOverSound();
                     gameEventManager_Master.gameOver_Event();
             }
         }
         else if(other.gameObject.tag=="TowerSide")
         {
             // Touching a tower side ends the game regardless of any landing flags.
             canMove=false;
             isMoving = false;
             StopAllCoroutines();
            heroAnimator.SetFloat("RUN",0);
             gameEventManager_Master.gameOver_Event();
             StickHeroSoundManager.instance.PlayGameOverSound();
         }
     }

     
     public void MoveHeroToNewTowerPoint()
    {
        // Teleports rather than eases, and requires CurrentTower to have been set first.
        transform.position = currentTower.HeroNewPosition.position;
        stickCreator.stick.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator MoveHeroToNewTowerPointRoutine()
    {
        while(transform.localPosition!=currentTower.HeroNewPosition.position)
        {

            transform.position = Vector3.Lerp(transform.position,currentTower.HeroNewPosition.position,playerMoveSpeed*Time.deltaTime);
            yield return null;
        }
         stickCreator.CanCreateStick = true;
    }

    void SwapPosition()
    {
        if(isMoving && Input.GetMouseButtonDown(0))
        {
             StickHeroSoundManager.instance.PlaySwipeSound();
            Vector3 scale = transform.localScale;
            // Toggles scale.y between 1 and -1; any other value, such as 0.5, becomes -1.
            scale.y = (scale.y==-1)?1:-1;
            transform.localScale = scale;
        }
    }

    public Game_Event_Manager_Master GameEventManager_Master
    {
        set
        {
            gameEventManager_Master = value;
            // The manager and the stick creator are fetched from the hub's object, so all three
            // must share one GameObject.
            gameManager_Master = gameEventManager_Master.GetComponent<Game_Manager_Master>();
            gameEventManager_Master.stickRotated_Event+=StartMoving;
            gameEventManager_Master.cameraFollowComplete_Event+=ResetHero;
            gameEventManager_Master.gameOver_Event+=GameOver;
            stickCreator = gameEventManager_Master.GetComponent<StickCreator>();
        }
        get
        {
            return gameEventManager_Master;
        }
    }

    void GameOver()
    {
       // Lets physics move the body from now on.
       GetComponent<Rigidbody>().isKinematic = false;
    }
    void ResetHero()
    {
        // Raised when the camera finishes following, this halts any walk still running.
        StopAllCoroutines();
        canMove = false;
        isMoving =false;
    }

    private void OnDisable() {

        // Throws if the hub was never assigned, since gameEventManager_Master would be null.
        gameEventManager_Master.stickRotated_Event-=StartMoving;
        gameEventManager_Master.cameraFollowComplete_Event -=ResetHero;
        gameEventManager_Master.gameOver_Event -=GameOver;
    }

  public Tower CurrentTower
  {
        set
        {
            currentTower = value;
            // The stick creator is given the same tower, so stickCreator must already have been
            // set through GameEventManager_Master.
            stickCreator.CurrentTower= currentTower;
        }

        get
        {
            return currentTower;
        }
  }

  /// <summary>
  /// Game_Manager_Master sets this false after a reach, and StartMoving sets it true again.
  /// </summary>
  public bool CanMove
  {
      set
      {
          canMove = value;
      }
      get
      {
          return canMove;
      }
  }
}
