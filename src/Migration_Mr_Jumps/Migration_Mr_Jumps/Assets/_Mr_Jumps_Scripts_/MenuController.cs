/*
 * Runs the main menu and the end-of-round flow. StartGame hides the menu buttons when
 * StartGameEvent returns true and tells the Player-tagged object to start. GameRoundEnded either
 * shows a retry button, whose countdown runs in FixedUpdate and calls EndRound when it expires, or
 * calls EndRound at once. Retry plays a rewarded ad and raises ResumeGameEvent in its callback,
 * while EndRound raises ResetGameEvent and shows the menu again. menuStatus ties these together:
 * IsInMainMenu reads it, and only the retry status lets the countdown end the round. All three
 * events are raised without null checks, so each needs a subscriber before its path runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
    public GameObject menuButtons;
    /// <summary>
    /// Only menu makes IsInMainMenu true. Only retry lets an expired countdown call EndRound.
    /// </summary>
    private enum MenuStatus { game,menu,retry,forceAd,rewardAd};
    public GameObject highScore;
    public Text highScoreText;
    public delegate bool StartGameHandler();
    public event StartGameHandler StartGameEvent;
    public delegate void ResetGameHandler();
    public event ResetGameHandler ResetGameEvent;
    public delegate void ResumeGameHandler();
    public event ResumeGameHandler ResumeGameEvent;
    private MusicHandler music;
    public Text audioText;
    public Text soundText;


    public GameObject newAchievement;
    public bool debugRetry = false;

    public GameObject retryBtn;
    public Slider retryTimerSlider;
    public float retryTimer = 3.0f;
    /// <summary>
    /// Seconds left on the retry countdown. A value of 0 or less means no countdown is running, and
    /// ShowRetry and EndRound set it.
    /// </summary>
    float currentRetry = -1;
    public GameObject storeView;

    private MenuStatus menuStatus = MenuStatus.menu;

    private AudioSource audioSource;
    private SoundFxHandler soundFxHandler;

    AdHandler adHandler;
    /// <summary>
    /// Set by the first UpdateHighScore call and never cleared in this class, so the grow animation
    /// starts only once.
    /// </summary>
    bool newHighScore = false;

    List<AudioClip> purchaseAudios = new List<AudioClip>();

    // Use this for initialization
    void Awake () {
        adHandler = new AdHandler();

        soundFxHandler = GetComponent<SoundFxHandler>();

        // With the slider's maximum set to the full time, the slider drains from full to empty as
        // currentRetry counts down.
        retryTimerSlider.maxValue = retryTimer;
        if (debugRetry)
            ShowRetry();

        HideRetry();
        HideAchievements();

        // A default of 1 treats a setting that was never stored as enabled.
        if (PlayerPrefs.GetInt("MusicEnabled", 1) == 1)
            audioText.text = "MUSIC ON";
        else
            audioText.text = "MUSIC OFF";
        if (PlayerPrefs.GetInt("SoundEnabled", 1) == 1)
            soundText.text = "SOUND ON";
        else
            soundText.text = "SOUND OFF";

        
        // If no MusicHandler exists, music stays null and both toggles just show OFF.
        if(GameObject.Find("MusicHandler") != null)
            music = GameObject.Find("MusicHandler").GetComponent<MusicHandler>();

        audioSource = GetComponent<AudioSource>();

        string[] purchaseAudiosNames =
{
            "purchase1"};

        // Each clip loads from a Sounds folder under Resources. A missing clip is added as null.
        foreach(string name in purchaseAudiosNames)
        {
            AudioClip newClip = Resources.Load<AudioClip>("Sounds/" + name);
            purchaseAudios.Add(newClip);
        }


    }

    public void ToggleMusic()
    {
        if(music && music.ToggleMusic())
            audioText.text = "MUSIC ON";
        else
            audioText.text = "MUSIC OFF";
    }

    public void ToggleSound()
    {
        if (music && music.ToggleSoundFx())
            soundText.text = "SOUND ON";
        else
            soundText.text = "SOUND OFF";
    }

    public void StartGame()
    {
        // Only the buttons depend on the event's result. The rest of the start sequence always
        // runs.
        if (StartGameEvent())
            menuButtons.SetActive(false);


        menuStatus = MenuStatus.game;
        HideStore();
        HideAchievements();

        // Restarting hsStart plays the scale animation in Update from now. It shrinks unless a new
        // high score was already flagged.
        hsStart = Time.time;
        GameObject.FindGameObjectWithTag("Player").SendMessage("StartGame");
        if (music)
            music.StartGame();
        newAchievement.SetActive(false);
    }

    public void HideStore()
    {
        storeView.SetActive(false);
    }

    public void ToggleStore()
    {
        storeView.SetActive(!storeView.activeSelf);
        HideAchievements();
    }

    public void UpdateHighScore(int hs)
    {
        highScoreText.text = "" + hs;

        // Only the first call restarts the animation clock. Later calls only update the text.
        if (!newHighScore)
        {
            newHighScore = true;
            hsStart = Time.time;
        }
    }

    public void HideAchievements()
    {
    }

    public void ToggleAchievement()
    {
    }

    public void Retry()
    {
        // Without an available ad, nothing changes and the retry countdown keeps running.
        if(adHandler.CanShowAd())
        {
            HideRetry();
            adHandler.ShowRewardedAd(RetryAdWatched);
            // Leaving the retry status stops FixedUpdate from ending the round while the ad plays.
            menuStatus = MenuStatus.rewardAd;
        }
    }

    public void ForceAd()
    {
        if (adHandler.CanShowAd())
        {
            adHandler.ShowRewardedAd(ForcedAdWatched);
            menuStatus = MenuStatus.forceAd;
        }
    }

  

    public void NewAchievementAquired()
    {
        newAchievement.SetActive(true);
    }

    public void HideNewAchievement()
    {
        newAchievement.SetActive(false);
    }

    public void Skip()
    {
        EndRound();

    }

    public void ShowRetry()
    {
        retryBtn.SetActive(true);
        // Entering retry status with a full timer starts the countdown handled in FixedUpdate.
        menuStatus = MenuStatus.retry;
        currentRetry = retryTimer;

    }

    private void ShowMenu()
    {
        menuButtons.SetActive(true);
    }

    void HideRetry()
    {
        retryBtn.SetActive(false);
    }

    void EndRound()
    {
        HideRetry();
        ShowMenu();
        ResetGameEvent();
        menuStatus = MenuStatus.menu;
        // Resetting the timer to -1 keeps FixedUpdate from treating the countdown as still
        // running.
        currentRetry = -1;

    }
    
    public void GameRoundEnded(bool allowRetry)
    {
        if (allowRetry && adHandler.CanShowAd())
        {

            ShowRetry();
        }
        else
        {
            EndRound();
        }

    }

    /// <summary>
    /// The counter increments whether or not the ad finished, and the game resumes either way.
    /// </summary>
    void RetryAdWatched(bool finished)
    {
        GameData.Statistics.TimesWatchedAd++;
        ResumeGameEvent();
        HideRetry();
    }

    void ForcedAdWatched(bool finished)
    {
        GameData.Statistics.TimesWatchedAd++;
    }

    float hsStart = -1;

    void Update()
    {
        // hsStart stays -1 until StartGame or UpdateHighScore sets it, so no animation runs before
        // that.
        if (hsStart != -1)
        {
            if (!newHighScore)
            {
                if (highScore.transform.localScale.x != 0.75f)
                {
                    // SmoothStep clamps t to 0..1, so the scale settles after 0.25 s. For example,
                    // 0.125 s in gives t=0.5 and a scale of 0.875.
                    float t = (Time.time - hsStart) / 0.25f;
                    float lerp = Mathf.SmoothStep(1.0f, 0.75f, t);
                    highScore.transform.localScale = new Vector3(lerp, lerp, lerp);
                }
            }

            if(newHighScore)
            {
                if (highScore.transform.localScale.x != 1.2f)
                {
                    float t = (Time.time - hsStart) / 0.25f;
                    float lerp = Mathf.SmoothStep(0.75f, 1.25f, t);
                    highScore.transform.localScale = new Vector3(lerp, lerp, lerp);
                }
            }

        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is the Android back key. It sends the app's activity to the background
            // instead of quitting.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
            }
        }
    }

    private void FixedUpdate()
    {

        if (currentRetry > 0)
        {
            // Time.deltaTime inside FixedUpdate returns the fixed step, so a retryTimer of 3 lasts
            // about 3 seconds.
            currentRetry -= Time.deltaTime;
            retryTimerSlider.value = currentRetry;
        }
        else
        {
            if (menuStatus == MenuStatus.retry)
            {

                EndRound();

            }
        }
    }

    public bool IsInMainMenu()
    {
        return (menuStatus == MenuStatus.menu);
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.mirarel.stackjumpers");
    }

    public void NewPurchase()
    {
        // Random.Range with ints excludes the upper bound, so any loaded clip can be picked.
        if (soundFxHandler.SoundFXEnabled)
            audioSource.PlayOneShot(purchaseAudios[Random.Range(0, purchaseAudios.Count)]);
    }
}
