/*
 * Runs the main menu: it restores normal time, shows the privacy policy panel on first launch,
 * plays menu music, and handles play, rating, policy and Escape-to-quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{

    public GameObject privacyPolicy;
    private int privacyPolicyCount;

    
     private void Start() {


         Time.timeScale = 1;

         // The stored flag defaults to 0, so the panel shows once; after it is set to 1, later
         // launches skip it.
         privacyPolicyCount = PlayerPrefs.GetInt("Policy",0);

         if(privacyPolicyCount==0)
         {
             privacyPolicy.SetActive(true);
             PlayerPrefs.SetInt("Policy",1);
         }

        StickHeroSoundManager.instance.PlayMainMenuMusic();
    }
    public void Play()
    {
        Time.timeScale = 1;
        StickHeroSoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadScene("Gameplay");
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // On Android, Escape also maps to the back button.
            Application.Quit();
        }
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.example.stick.hero");
    }

    public void ShowPrivacyPolicy()
    {
        privacyPolicy.SetActive(true);
    }

    public void OpenPrivacyPolicyLink()
    {
        Application.OpenURL("https://privacy.example/policy");
    }
}
