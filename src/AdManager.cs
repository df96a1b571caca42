using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Scene-persistent singleton that shows the interstitial and banner adverts; other scripts reach it
/// through instance.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance = null;

    private void Awake()
    {
        // The first copy claims the slot, and any later copy loaded with a scene destroys its own
        // GameObject.
        if(instance == null)
        {
            instance = this;
        }

        else if(instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void show()
    {
        if(Advertisement.IsReady("interstitial"))
        {
            Advertisement.Show("interstitial");
        }
    }

    public void showBanner()
    {
        Advertisement.Banner.Show("banner");
    }
}
