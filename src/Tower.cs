/*
 * Stores per-tower points: a perfect-landing point set in the inspector, and the hero and stick
 * positions assigned through UpdatePositions or the properties.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{
  public bool isSpawned;

  public Transform perfectLandingPointPosition;

  private Transform heroNewPosition,stickNewPosition;

  public void UpdatePositions(GameObject heroPosition,GameObject stickPosition)
  {
      // Keeps references to the given objects' transforms, so later moves of those objects change
      // these positions too.
      heroNewPosition = heroPosition.transform;
      stickNewPosition = stickPosition.transform;
      heroNewPosition.position = heroPosition.transform.position;
      heroNewPosition.rotation = heroPosition.transform.rotation;
      stickNewPosition.position = stickPosition.transform.position;
      stickNewPosition.rotation = stickPosition.transform.rotation;
  }

  public Transform HeroNewPosition 
  {
      set
      {
          heroNewPosition = value;
      }
      get
      {
          return heroNewPosition;
      }
  }

  public Transform StickNewPosition 
  {
      set
      {
          stickNewPosition = value;
      }
      get
      {
          return stickNewPosition;
      }
  }
}
