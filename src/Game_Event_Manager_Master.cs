/*
 * Shared hub of multicast delegate fields that components subscribe to and invoke directly, so an
 * event must have a subscriber before it is raised.
 */
using UnityEngine;

public class Game_Event_Manager_Master : MonoBehaviour
{
    public delegate void Game_Event();
    public Game_Event cameraFollowComplete_Event;
    public Game_Event spawnTower_Event;
    public Game_Event canMoveToNextTower_Event;
    public Game_Event perfectLanding_Event;
    public Game_Event stickRotated_Event;
    public Game_Event heroReachedTower_Event;
    public Game_Event playerWaitingOnTower_Event;

    public Game_Event gameOver_Event;

}
