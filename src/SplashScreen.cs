/*
 * Shows the splash scene for four seconds, then loads the scene named by nextSceneName, which can
 * be set per scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public string nextSceneName = "MainMenu";
    public Image splashImage;

    void Start()
    {
       StartCoroutine(LoadNextSceneRoutine());
    }
    IEnumerator LoadNextSceneRoutine()
    {
        // Waits in scaled time, so a zero timeScale stalls it.
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene(nextSceneName);
    }
}
