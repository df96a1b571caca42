/*
 * Reports where the stick lands by raising canMoveToNextTower_Event on a tower top or
 * perfectLanding_Event on the perfect-landing zone.
 */
using UnityEngine;

public class Stick : MonoBehaviour
{

    private Game_Event_Manager_Master gameEventManager_Master;
    private void OnTriggerEnter(Collider other) {
        string tag= other.gameObject.tag;
        if(tag =="TowerTop")
        {
            // Disabling the collider that was hit keeps the same event from firing again on it;
            // the hub must be assigned before any trigger occurs.
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            StickHeroSoundManager.instance.PlayStickLandingSound();
            gameEventManager_Master.canMoveToNextTower_Event();
        }
        if(tag=="PerfectLanding")
        {
            
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            StickHeroSoundManager.instance.PlayPerfectLandingSound();
            gameEventManager_Master.perfectLanding_Event();
        }
    }

    public Game_Event_Manager_Master GameEventManager_Master
    {
        set
        {
            gameEventManager_Master = value;
        }
        get
        {
            return gameEventManager_Master;
        }
    }
}
