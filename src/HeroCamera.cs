using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroCamera : MonoBehaviour
{
    Game_Event_Manager_Master gameEventManagerMaster;
    Transform hero;
    public Vector3 distanceOffset;
    public float cameraLerpSpeed=10;

    public float remainingDistance = 10.3f;
    // Start is called before the first frame update
    void Start()
    {
        hero = GameObject.FindGameObjectWithTag("Player").transform;
        gameEventManagerMaster = GameObject.Find("GameManager").
        GetComponent<Game_Event_Manager_Master>();
    }

    public void FollowHero()
    {
        StartCoroutine("FollowHeroRoutine");
    }

    /// <summary>
    /// Eases the camera toward the hero's x plus distanceOffset each frame. Both x values and their
    /// difference are rounded to two decimals, and the loop stops when the difference equals either
    /// the offset or the offset minus remainingDistance, rounded alike. Then it raises
    /// cameraFollowComplete_Event.
    /// </summary>
    IEnumerator FollowHeroRoutine()
    {
        float difference = 0;
        while(difference!=distanceOffset.x)
        {
           
            transform.position = Vector3.Lerp(transform.position,new Vector3(hero.position.x,transform.position.y,transform.position.z)+distanceOffset,cameraLerpSpeed*Time.deltaTime);
            float x = float.Parse(transform.position.x.ToString("##.##"));
            float hX = float.Parse(hero.position.x.ToString("##.##"));
            difference = (float)System.Math.Round(x - hX, 2);
            
            // With the default 10.3 and an offset x of 12, the loop stops once the difference
            // reaches 1.7.
            if(difference == (float)System.Math.Round(distanceOffset.x-remainingDistance, 2))
            {
                break;
            }
            yield return null;
        }
        
        gameEventManagerMaster.cameraFollowComplete_Event();
    }
}
