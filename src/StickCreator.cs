/*
 * Grows a stick while the mouse button is held, then on release turns it flat and raises the
 * stick-rotated event on the shared event manager. Update polls input every frame. A release stops
 * growth and starts the rotation coroutine. When that coroutine ends it sets rotationComplete and
 * clears takeInput, so input stays off until other code resets these flags through the public
 * properties. UpdateStickPosition collapses the stick upright at the current tower's stick point,
 * so CurrentTower must be set first. On the game-over event the stick keeps turning downward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickCreator : MonoBehaviour
{
    /// <summary>
    /// canCreateStick gates both growth and release, and rotationComplete blocks a second rotation.
    /// Both are also written from outside through the properties below.
    /// </summary>
    private bool canCreateStick, rotationComplete;
    private Game_Event_Manager_Master gameEventManager_Master;
    public GameObject stick;
    public float stickCreationSpeed = 10, stickScaleMultiplier = 0.1f, stickRotationSpeed = 3;
    private Tower currentTower;
    private Transform stickOriginalTransform;
    private bool takeInput = true;

    void Start()
    {
        canCreateStick = true;
        // Transform is a reference type, so this follows later changes to the stick rather than
        // keeping its starting values.
        stickOriginalTransform = stick.transform;
    }

    private void OnEnable()
    {
        // The event manager must be on the same GameObject. Subscribing in OnEnable means the
        // handler is in place before Start runs.
        gameEventManager_Master = GetComponent<Game_Event_Manager_Master>();
        gameEventManager_Master.gameOver_Event += GameOver;
        // Passes this same event manager to the Stick component found on the stick or its
        // children.
        stick.GetComponentInChildren<Stick>().GameEventManager_Master = gameEventManager_Master;
    }

    void Update()
    {
        CreateTheStick();
    }

    private void CreateTheStick()
    {
        if (takeInput)
        {
            if (Input.GetMouseButton(0) && canCreateStick)
            {
                Vector3 temp = stick.transform.localScale;
                // Growth is frame-rate independent. With the defaults, 0.1 × 10 adds 1 unit of y
                // scale per second, so at 60 fps each frame adds about 0.0167.
                temp.y = temp.y + stickScaleMultiplier * Time.deltaTime * stickCreationSpeed;
                stick.transform.localScale = temp;
                // This is called on every held frame, and the sound manager only starts the clip
                // when it is not already playing.
                StickHeroSoundManager.instance.PlayStickCreationSound();
            }

            else if (Input.GetMouseButtonUp(0) && rotationComplete == false && canCreateStick)
            {
                // Clearing canCreateStick stops further growth, so a second press cannot lengthen
                // the stick after release, and a second release cannot start another turn.
                canCreateStick = false;
                StickHeroSoundManager.instance.StopStickCreationSound();
                // Start rotating the stick here
                StartCoroutine("RotateStick");
            }
        }
    }

    IEnumerator RotateStick()
    {
        // A target of -90 degrees reads back from eulerAngles as 270. Lerp by a per-frame factor
        // eases the stick toward it but may never reach it exactly, so it is set flat once close.
        while (System.Math.Abs(stick.transform.rotation.eulerAngles.z - 270) > 0.1f)
        {
            stick.transform.rotation = Quaternion.Lerp(stick.transform.rotation, Quaternion.Euler(new Vector3(0, 0, -90)), stickRotationSpeed * Time.deltaTime);
            yield return null;
        }
        stick.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        // The event is raised before rotationComplete and takeInput change, so handlers that read
        // them still see the old values.
        gameEventManager_Master.stickRotated_Event();

        rotationComplete = true;
        takeInput = false;
    }

    public void UpdateStickPosition()
    {
        // Rotation goes back to upright and the y scale to zero, so the next press grows a fresh
        // stick from nothing.
        stick.transform.eulerAngles = Vector3.zero;

        Vector3 temp = stick.transform.localScale;
        temp.y = 0;
        stick.transform.localScale = temp;

        stick.transform.position = currentTower.StickNewPosition.position;
    }

    private void GameOver()
    {
        StartCoroutine("RotateStickGameOverRoutine");
    }

    /// <summary>
    /// On game over the stick keeps turning toward -180 degrees, past flat, until it reads close
    /// to 180.
    /// </summary>
    IEnumerator RotateStickGameOverRoutine()
    {
        while (System.Math.Abs(stick.transform.rotation.eulerAngles.z - 180) > 0.1f)
        {
            // A rotation of -180 reads back as 180, the value the loop checks. Unlike RotateStick,
            // this loop does not snap the stick to the exact angle once it is close.
            stick.transform.rotation = Quaternion.Lerp(stick.transform.rotation, Quaternion.Euler(new Vector3(0, 0, -180)), stickRotationSpeed * Time.deltaTime);
            yield return null;
        }
    }

    #region PROPERTIES

    public bool CanCreateStick
    {
        get
        {
            return canCreateStick;
        }

        set
        {
            canCreateStick = value;
        }
    }

    public bool RotationComplete
    {
        get
        {
            return rotationComplete;
        }

        set
        {
            rotationComplete = value;
        }
    }

    private void OnDisable()
    {
        // Removes the handler added in OnEnable, so a disabled creator is not called on game over.
        gameEventManager_Master.gameOver_Event -= GameOver;
    }

    public bool TakeInput
    {
        get
        {
            return takeInput;
        }

        set
        {
            takeInput = value;
        }
    }

    public Tower CurrentTower
    {
        get
        {
            return currentTower;
        }

        set
        {
            currentTower = value;
        }
    }

    #endregion
}
