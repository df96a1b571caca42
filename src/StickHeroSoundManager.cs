/*
 * Keeps a single sound manager that survives scene loads and is reached through the static
 * instance. It wraps the AudioSources for effects and music. The effect methods only play or stop
 * their own source. The two music methods swap the clip and volume on one shared music source.
 */
using UnityEngine;

public class StickHeroSoundManager : MonoBehaviour
{
    public static StickHeroSoundManager instance = null;
    public AudioSource stickCreationSound, stickLandingSound, PerfectLandingSound, GameOverSound,swipeSource, buttonClickSource;
    private Game_Event_Manager_Master gameEventManagerMaster;
    public AudioClip mainMenuClip, gameplayClip;
    public AudioSource musicSource;
    public float gameplayMusicVolume = 0.5f, mainMenuMusicVolume = 0.6f;
    public bool audioLooped;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this; 
        }

        else if(instance != this)
        {
            // A duplicate, such as one in a reloaded scene, destroys itself and leaves the first
            // instance in place.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlayStickCreationSound()
    {
        // This guard lets callers invoke it on every growing frame without restarting the clip.
        if(!stickCreationSound.isPlaying)
        {
            stickCreationSound.Play();
        }
    }

    public void StopStickCreationSound()
    {
        stickCreationSound.Stop();
    }

    public void PlayStickLandingSound()
    {
        stickLandingSound.Play();
    }

    public void PlayPerfectLandingSound()
    {
        PerfectLandingSound.Play();
    }

    public void PlayGameOverSound()
    {
        GameOverSound.Play();
    }

    public void PlayButtonClickSound()
    {
        buttonClickSource.Play();
    }

    public void PlayMainMenuMusic()
    {
        musicSource.volume = mainMenuMusicVolume;
        // Assigning a clip and then calling Play starts the music from the beginning.
        musicSource.clip   = mainMenuClip;
        musicSource.Play();
    }

    public void PlaySwipeSound()
    {
        swipeSource.Play();
    }

    public void PlayGamePlayMusic()
    {
        musicSource.volume = gameplayMusicVolume;
        musicSource.clip = gameplayClip;
        musicSource.Play();
    }

}
