/*
 * Reuses two tower objects in turn instead of creating one per spawn. On each spawn-tower event it
 * picks the tower not marked spawned and places it a random distance ahead of the player with a
 * random width. It then moves the shared perfect-landing point onto that tower and positions the
 * hero and stick markers at the tower's edge before passing them to it. Finally it sets the hero's
 * current tower and turns on the tower and its colliders.
 */
using System;
using UnityEngine;

public class TowerSpawner : MonoBehaviour
{
    private Game_Event_Manager_Master gameEventManager_Master;
    private Game_Manager_Master gameManagerMaster;
    public GameObject tower, perfectLandingPoint;
    public Vector3 cubeOffset, offset2;
    public float stickOffset;
    private GameObject currentTower, nextTower;
    private Tower  spawnedTower;
    private Hero hero;
    public GameObject heroPosition, stickPosition;
    public float towerMaximumXScale = 3f,
    towerMinimumXScale = 0.9f,
    minimumXPositionOffset = 2f,
    maximumXPositionOffset = 5f;

    private void OnEnable()
    {
        gameEventManager_Master = GetComponent<Game_Event_Manager_Master>();
        gameManagerMaster = GetComponent<Game_Manager_Master>();
        hero = gameManagerMaster.player.GetComponent<Hero>();
        gameEventManager_Master.spawnTower_Event += SpawnTower;

        // Both towers are created once here and stay hidden until a spawn places one.
        currentTower = Instantiate(tower);
        nextTower = Instantiate(tower);

        currentTower.gameObject.SetActive(false);
        nextTower.gameObject.SetActive(false);
    }

    private void SpawnTowerIfNotSpawned()
    {
        spawnedTower = null;

        // Taking one tower marks the other as free, so consecutive spawns alternate between the
        // two.
        if(currentTower.GetComponent<Tower>().isSpawned == false)
        {
            spawnedTower = currentTower.GetComponent<Tower>();
            spawnedTower.isSpawned = true;
            nextTower.GetComponent<Tower>().isSpawned = false;
        }
        else if (nextTower.GetComponent<Tower>().isSpawned == false)
        {
            spawnedTower = nextTower.GetComponent<Tower>();
            spawnedTower.isSpawned = true;
            currentTower.GetComponent<Tower>().isSpawned = false;
        }

        float currentplayerPosition = gameManagerMaster.player.transform.position.x;
        // Float Random.Range includes both bounds. With the defaults the tower lands 2 to 5 units
        // right of the player and is 0.9 to 3 wide.
        float randomPositionOffset = UnityEngine.Random.Range(minimumXPositionOffset, maximumXPositionOffset);

        float scaleX = UnityEngine.Random.Range(towerMinimumXScale, towerMaximumXScale);

        // The offset comes from the tower's own marker, so the shared point sits at the same spot
        // on whichever tower is used.
        Vector3 perfectLandingPointLocalPosition = spawnedTower.perfectLandingPointPosition.localPosition;

        // The y and z are taken from currentTower even when nextTower is spawned, so both towers
        // end up with currentTower's height and depth.
        Vector3 towerPosition = currentTower.transform.position;
        towerPosition.x = currentplayerPosition + randomPositionOffset;
        spawnedTower.transform.position = towerPosition;

        Vector3 towerScale = currentTower.transform.localScale;
        towerScale.x = scaleX;
        spawnedTower.transform.localScale = towerScale;

        
        // Parent the perfectLanding Point to the tower so that it goes along with the tower
        perfectLandingPoint.transform.SetParent(spawnedTower.transform);

        // offset the perfect landing point
        perfectLandingPoint.transform.localPosition = perfectLandingPointLocalPosition;
        perfectLandingPoint.transform.rotation     = Quaternion.identity;

        hero.CurrentTower = spawnedTower;

        heroPosition.transform.localScale = this.transform.localScale;

        // Example: a tower at x=4 with x scale 2 puts the marker at x = 4 + 2 + offset2.x, y =
        // tower y + cubeOffset.y + offset2.y, and z = -2 + offset2.z.
        heroPosition.transform.position   = new Vector3(spawnedTower.transform.position.x, spawnedTower.transform.position.y, -2) + new Vector3(spawnedTower.transform.localScale.x, cubeOffset.y, 0) + offset2;
        stickPosition.transform.position  = heroPosition.transform.position + new Vector3(stickOffset, 0, 0);
        hero.CurrentTower.UpdatePositions(heroPosition, stickPosition);

        spawnedTower.gameObject.SetActive(true);
        // Reaches the collider by child index, first child then its second child, so the tower's
        // hierarchy must keep that order.
        spawnedTower.transform.GetChild(0).GetChild(1).GetComponent<BoxCollider>().enabled = true;
        perfectLandingPoint.GetComponent<BoxCollider>().enabled = true;
    }

    public void SpawnTower()
    {
        // Detaches the landing point from the previous tower before the next tower is chosen and
        // moved.
        if (perfectLandingPoint.transform.parent != null)
        {
            perfectLandingPoint.transform.parent = null;
        }

        SpawnTowerIfNotSpawned();
    }

    private void OnDisable()
    {
        gameEventManager_Master.spawnTower_Event -= SpawnTower;
    }
}
