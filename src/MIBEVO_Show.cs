/*
 * Shows Heyzap interstitial and rewarded ads, or an in-game message canvas in debug builds, and
 * reports results through static events. A single instance persists across scenes; Awake registers
 * the SDK display listeners and wires the canvas close button. Interstitials pause the game by
 * zeroing timeScale and audio while shown, and fire from a repeating countdown or once on the
 * first enable of the session.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MIBEVO_Show : MonoBehaviour
{
    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;
    public static event Action InterstitialCompleted;

    public bool show_on_timer;
    public float timer = 240;
    private float timer_val;
    /// <summary>
    /// Remembers whether the game was already paused when an interstitial began, so PauseOff can
    /// restore that pause.
    /// </summary>
    private bool isPause;

    public bool show_on_first_run;
    /// <summary>
    /// Static, so the first-run ShowNow runs once per session even if this component is enabled
    /// again or recreated.
    /// </summary>
    private static bool first_time_shown = false;

    public static MIBEVO_Show Instance;

    private GameObject adCanvasGO;
    private Button fakeAdevertButton;
    private Text fakeAdevertText;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject and
        // skips setup.
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        InitializeInterstitial();
        InitializeIncentivized();
        timer_val = timer;

        EventSystem es = EventSystem.current;
        if (es == null)
        {
            Debug.LogError("It seems that the scene doesn't have EventSystem.");
        }

        // Expects child objects AdCanvas, FakeMessageText and CloseButton; a missing one throws
        // here.
        adCanvasGO = transform.Find("AdCanvas").gameObject;
        fakeAdevertText = adCanvasGO.transform.Find("FakeMessageText").GetComponent<Text>();
        fakeAdevertButton = adCanvasGO.transform.Find("CloseButton").GetComponent<Button>();

        fakeAdevertButton.onClick.AddListener(CloseFakeAd);

        CloseFakeAd();
    }

    void ShowFakeAd(string message)
    {
        adCanvasGO.SetActive(true);
        fakeAdevertText.text = message;
    }

    void CloseFakeAd()
    {
        adCanvasGO.SetActive(false);
        if (InterstitialCompleted != null)
        {
            InterstitialCompleted();
        }
    }

    public static bool IncentivizedAvailable
    {
        get
        {
            return HZIncentivizedAd.IsAvailable();
        }
    }

    /// <summary>
    /// Maps the rewarded-ad result states to IncentivizedComplited or IncentivizedIncomplited;
    /// other states are ignored.
    /// </summary>
    private static void InitializeIncentivized()
    {
        HZIncentivizedAd.AdDisplayListener listenerIH = delegate (string adState, string adTag)
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                if (IncentivizedComplited != null)
                    IncentivizedComplited();
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                if (IncentivizedIncomplited != null)
                    IncentivizedIncomplited();
            }

        };

        HZIncentivizedAd.SetDisplayListener(listenerIH);
    }



    private void InitializeInterstitial()
    {
        HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // Show pauses the game; hide unpauses it and fetches the next interstitial so one can
            // be ready for the following ShowNow.
            if (adState.Equals("show"))
            {
                PauseOn();
            }

            if (adState.Equals("hide"))
            {
                PauseOff();
                HZInterstitialAd.Fetch();
            }

            if (adState.Equals("click"))
            {

            }

            if (adState.Equals("failed"))
            {

            }

            if (adState.Equals("available"))
            {

            }

            if (adState.Equals("fetch_failed"))
            {

            }

            if (adState.Equals("audio_starting"))
            {

            }

            if (adState.Equals("audio_finished"))
            {

            }
        };

        HZInterstitialAd.SetDisplayListener(listener);
    }

    void OnEnable()
    {
        if (show_on_first_run && !first_time_shown)
        {
            ShowNow();
            first_time_shown = true;
        }
        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
    }

    void PauseOn()
    {
        //Пауза
        if (Time.timeScale == 0)
        {
            // Example: if timeScale was already 0, isPause becomes true and PauseOff puts
            // timeScale back to 0 instead of 1.
            isPause = true;
        }
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    void PauseOff()
    {
        Time.timeScale = 1.0f;
        if (isPause)
        {
            Time.timeScale = 0;
            isPause = false;
        }
        AudioListener.volume = 1;

        if (InterstitialCompleted != null)
        {
            InterstitialCompleted();
        }
    }

    void Update()
    {
        if (!show_on_timer)
        {
            return;
        }

        // Time.deltaTime is scaled, so the countdown halts while timeScale is 0; with timer 240 an
        // ad is attempted after 240 seconds of unpaused play.
        timer_val -= Time.deltaTime;
        if (timer_val <= 0)
        {
            ShowNow();
        }
    }

    public void ShowNow()
    {
        // The countdown restarts even when no ad is available, so the next attempt waits a full
        // interval.
        if (show_on_timer)
        {
            timer_val = timer;
        }
        // Debug builds never call the SDK show methods and only show the message canvas.
        if (Debug.isDebugBuild)
        {
            ShowFakeAd("Interstitial");
            return;
        }

        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
    }

    public void ShowIncentivized()
    {
        if (Debug.isDebugBuild)
        {
            ShowFakeAd("Incentivized");
            return;
        }

        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        // Fetches after every attempt, shown or not, so a rewarded ad can load for the next call.
        HZIncentivizedAd.Fetch();

    }
}
