/*
 * Runs one level's session: a countdown timer, win and fail outcomes, pause and scene navigation,
 * and the ad placements tied to each state. Start clears leftover banners, resets the time scale
 * and flags, finds the action camera and starts the ad libraries. Update then ticks the timer,
 * starts LevelFailed when it runs out, and starts LevelCompleted once no "Finish"-tagged object
 * remains. LevelCompleted sets isComplete, and the next Update turns that into a saved per-level
 * flag, an achievement report for even levels and a one-time 100-coin reward. Pause and the end
 * states freeze play through Time.timeScale and the camera's HaveAnotherTimeSytem flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.Advertisements;
using admob;
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Static handle that Start sets to this component, so other scripts can reach the current
	/// scene's manager; it is reassigned on each scene load.
	/// </summary>
	public static GameManager _instance;
    /// <summary>
    /// Static so it outlives a scene load; Start clears it, and the "Next" action sets it just
    /// before LevelSelection loads.
    /// </summary>
    public static bool nextPress;
	public AS_ActionCamera action_Cam;
//Panel for Complete
	public GameObject CompletePanel;
	public GameObject PausePanel;
	public GameObject FailedPanel;
/// <summary>
/// Set by LevelCompleted, then read and cleared by the next Update, which runs the save and reward
/// block once for each setting.
/// </summary>
private bool isComplete;

	/// <summary>
	/// minutes and seconds together hold the remaining time; seconds counts down with frame time
	/// and borrows 60 from minutes when it reaches zero.
	/// </summary>
	public float minutes;
	public float seconds;
	public Text timeText;
    /// <summary>
    /// Guards the coin reward so a scene adds 100 coins at most once, even if isComplete is set
    /// again.
    /// </summary>
    bool once;
    bool completeStarted;
    public Text coinsText;
    /// <summary>
    /// Both ad limits are reset to true in Start, so they apply per scene load.
    /// </summary>
    bool pauseAdAllowed;
    bool outcomeAdAllowed;

	private void Start () {
        nextPress = false;
        // Banners from the loading screen and from earlier pause or outcome states can still be
        // showing after a scene change, so each named banner is removed before the gameplay banner
        // goes up.
        admob.Admob.Instance().removeBanner("LoadingAd");
        admob.Admob.Instance().removeBanner("LoadingAd1");
        admob.Admob.Instance().removeBanner("PauseAd");
        admob.Admob.Instance().removeBanner("CompleteAd");
        admob.Admob.Instance().removeBanner("FailAd");
        pauseAdAllowed = true;
        outcomeAdAllowed = true;
        once = true;
        // Pause and the end states set the time scale to 0, and that value carries across scene
        // loads, so it is reset here or the level would start frozen.
        Time.timeScale = 1;
        _instance = this;
        action_Cam = FindObjectOfType(typeof(AS_ActionCamera)) as AS_ActionCamera;
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "GamePlay");
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // Heyzap and StartApp interstitials are requested up front so later Show calls on the
        // pause and outcome paths can find one loaded.
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZInterstitialAd.Fetch();
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
    }
	private void Update () {
        // Time.deltaTime is scaled by Time.timeScale, so the countdown stops while paused or after
        // an outcome sets the scale to 0.
        seconds = seconds - Time.deltaTime;
        // Example: minutes 2, seconds 0.01 and a 0.02 s frame give seconds -0.01, so minutes
        // becomes 1 and seconds restarts at 60; the small overshoot is dropped.
        if (seconds <= 0 && minutes > 0)
        {
            minutes = minutes - 1;
            seconds = 60;
        }
        // Minutes are shown unpadded and seconds rounded to two digits, so 1 minute and 7.4
        // seconds shows as "1:07".
        timeText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        if (seconds <= 0 && minutes <= 0)
        {
            StartCoroutine(LevelFailed());
        }
        
        // Clamps seconds at zero once time is out, so the following frames display 0:00 rather
        // than a growing negative number.
        if (seconds <= 0 && minutes <= 0)
        {
            seconds = 0;
        }

        // Each branch stores a 1 under a key equal to the scene name; Level2 through Level14 in
        // even steps also report 100 percent progress on one achievement each through the Social
        // API, and the callback only logs the result.
        if (isComplete == true)
        {

            if (Application.loadedLevelName == "Level1")
            {
                PlayerPrefs.SetInt("Level1", 1);
            }
            if (Application.loadedLevelName == "Level2")
            {
                PlayerPrefs.SetInt("Level2", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("1st Achievement Unlocked!");
                    }
                    else
                    {
                        print("1st Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level3")
            {
                PlayerPrefs.SetInt("Level3", 1);
            }
            if (Application.loadedLevelName == "Level4")
            {
                PlayerPrefs.SetInt("Level4", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("2nd Achievement Unlocked!");
                    }
                    else
                    {
                        print("2nd Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level5")
            {
                PlayerPrefs.SetInt("Level5", 1);

            }
            if (Application.loadedLevelName == "Level6")
            {
                PlayerPrefs.SetInt("Level6", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("3rd Achievement Unlocked!");
                    }
                    else
                    {
                        print("3rd Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level7")
            {
                PlayerPrefs.SetInt("Level7", 1);
            }
            if (Application.loadedLevelName == "Level8")
            {
                PlayerPrefs.SetInt("Level8", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("4th Achievement Unlocked!");
                    }
                    else
                    {
                        print("4th Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level9")
            {
                PlayerPrefs.SetInt("Level9", 1);
            }
            if (Application.loadedLevelName == "Level10")
            {
                PlayerPrefs.SetInt("Level10", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("5th Achievement Unlocked!");
                    }
                    else
                    {
                        print("5th Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level11")
            {
                PlayerPrefs.SetInt("Level11", 1);
            }
            if (Application.loadedLevelName == "Level12")
            {
                PlayerPrefs.SetInt("Level12", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("6th Achievement Unlocked!");
                    }
                    else
                    {
                        print("6th Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level13")
            {
                PlayerPrefs.SetInt("Level13", 1);
            }
            if (Application.loadedLevelName == "Level14")
            {
                PlayerPrefs.SetInt("Level14", 1);
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100, (bool success) =>
                {
                    if (success)
                    {
                        print("7th Achievement Unlocked!");
                    }
                    else
                    {
                        print("7th Achievement Failed!");
                    }
                });

            }
            if (Application.loadedLevelName == "Level15")
            {
                PlayerPrefs.SetInt("Level15", 1);
            }


            // The reward is added to the stored coin total here; coinsText in LevelCompleted only
            // shows the fixed text "100".
            if (once == true)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
                once = false;
            }
            // Clearing the flag makes this block run once per LevelCompleted call rather than on
            // every frame.
            isComplete = false;
        }
        // The level counts as cleared when no object tagged "Finish" is left; completeStarted lets
        // the completion coroutine start only once per scene load.
        if (GameObject.FindGameObjectWithTag("Finish") == null && !completeStarted)
        {
            completeStarted = true;
            StartCoroutine(LevelCompleted());
        }
    }


    /// <summary>
    /// Dispatches UI button actions by exact, case-sensitive name, and unknown names do nothing.
    /// Pause and Resume act only when the pause panel is in the opposite state, so repeated taps
    /// are ignored.
    /// </summary>
    public void GameActions(string action_Name)
    {
        switch (action_Name)
        {
            
           
            case "Pause":
                {
                    if (!PausePanel.activeInHierarchy)
                    {
                        admob.Admob.Instance().removeBanner("GamePlay");
                        PausePanel.SetActive(true);
                    // pauseAdAllowed limits the pause interstitial, but it is left true on the Unity
                    // Ads path, so that one can show on every pause.
                    if (pauseAdAllowed == true)
                    {
                            // Interstitial order on pause is Unity Ads, then Heyzap, then
                            // StartApp; after Heyzap or StartApp shows one, another is requested
                            // for later.
                            admob.Admob.Instance().showBannerRelative(new admob.AdSize(468, 60), admob.AdPosition.TOP_CENTER, 0, "PauseAd");
                            if (Advertisement.IsReady())
                                Advertisement.Show();


                            else if (Heyzap.HZInterstitialAd.IsAvailable())
                            {
                                Heyzap.HZInterstitialAd.Show();
                                Heyzap.HZInterstitialAd.Fetch();
                                pauseAdAllowed = false;
                            }

                            else
                            {
                                StartApp.StartAppWrapper.showAd();
                                StartApp.StartAppWrapper.loadAd();
                                
                                    pauseAdAllowed = false;

                            }
                        
                    }
                        // The camera flag and a zero time scale are set together so the camera and
                        // scaled-time gameplay stop at once; Resume clears both.
                        action_Cam.HaveAnotherTimeSytem = true;
                        Time.timeScale = 0;

                    }
                }

                break;
            case "Resume":
                {
                    if (PausePanel.activeInHierarchy)
                    {
                        // Reverses Pause: the gameplay banner returns and the pause banner is
                        // removed.
                        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "GamePlay");
                        PausePanel.SetActive(false);
                        admob.Admob.Instance().removeBanner("PauseAd");
                        action_Cam.HaveAnotherTimeSytem = false;
                        Time.timeScale = 1;

                    }
                }
            
                break;
            case "Home":
                {
                    // The time scale is reset before loading because it carries into the next
                    // scene, and every level banner is removed so none stays on the menu.
                    Time.timeScale = 1;
                    admob.Admob.Instance().removeBanner("PauseAd");
                    admob.Admob.Instance().removeBanner("CompleteAd");
                    admob.Admob.Instance().removeBanner("FailAd");
                    admob.Admob.Instance().removeBanner("GamePlay");
                    Application.LoadLevel(0);
					action_Cam.HaveAnotherTimeSytem = false;
                }
                break;
            case "ReStart":
                {
                    Time.timeScale = 1;
                    admob.Admob.Instance().removeBanner("PauseAd");
                    admob.Admob.Instance().removeBanner("CompleteAd");
                    admob.Admob.Instance().removeBanner("FailAd");
                    admob.Admob.Instance().removeBanner("GamePlay");
                    // Reloading Application.loadedLevel restarts this scene, so Start runs again
                    // and the timer, flags and ad limits return to their starting values.
                    Application.LoadLevel(Application.loadedLevel);
					action_Cam.HaveAnotherTimeSytem = false;
                }
                break;
            case "Next":
                {
                    Time.timeScale = 1;
                    nextPress = true;
                    admob.Admob.Instance().removeBanner("CompleteAd");
                    Application.LoadLevel("LevelSelection");
						
                }
                break;
           
        }
    }
	//LEVEL COMPLETED FUNCTION
	IEnumerator LevelCompleted()
    {
            // WaitForSeconds counts scaled time, so this delay does not finish while the game is
            // paused.
            yield return new WaitForSeconds(1.5f);
            CompletePanel.SetActive(true);
            // Hides the fail panel when completion shows, so if the timer also ran out only the
            // complete panel stays visible.
            if (CompletePanel.activeInHierarchy)
            {
                FailedPanel.SetActive(false);
            }

            // outcomeAdAllowed is shared with the fail paths, so only the first outcome in a scene
            // shows an interstitial.
            if (outcomeAdAllowed == true)
            {
                admob.Admob.Instance().showBannerRelative(new admob.AdSize(468, 60), admob.AdPosition.TOP_CENTER, 0, "CompleteAd");
                admob.Admob.Instance().removeBanner("GamePlay");
                // On completion the order is Unity Ads, then the AdMob interstitial, then Heyzap,
                // then StartApp; both fail paths try AdMob first.
                if (Advertisement.IsReady())
                    Advertisement.Show();

                else if (admob.Admob.Instance().isInterstitialReady())
                {
                    admob.Admob.Instance().showInterstitial();
                    admob.Admob.Instance().loadInterstitial();
                }

                else if (Heyzap.HZInterstitialAd.IsAvailable())
                {
                    Heyzap.HZInterstitialAd.Show();
                    Heyzap.HZInterstitialAd.Fetch();
                }
                else
                {
                    StartApp.StartAppWrapper.showAd();
                    StartApp.StartAppWrapper.loadAd();
                    
                }
                outcomeAdAllowed = false;
            }
        
            // Shows the fixed reward amount; the coins themselves are added by Update after
            // isComplete is set.
            coinsText.text = "100";
			isComplete = true;
			
            yield return new WaitForSeconds(1.5f);
        // After a second 1.5 s wait, play is frozen with the same two settings Pause uses.
        Time.timeScale = 0;
        action_Cam.HaveAnotherTimeSytem = true;
    }
	//TIME OVER FUNCTION
	public IEnumerator LevelFailed()
	{
            // Works like LevelCompleted but shows FailedPanel and the FailAd banner, and grants no
            // coins or level progress.
            yield return new WaitForSeconds(1.5f);
            FailedPanel.SetActive(true);
            if (FailedPanel.activeInHierarchy)
            {
                CompletePanel.SetActive(false);
            }

            if (outcomeAdAllowed == true)
            {
                admob.Admob.Instance().showBannerRelative(new admob.AdSize(468, 60), admob.AdPosition.TOP_CENTER, 0, "FailAd");
                admob.Admob.Instance().removeBanner("GamePlay");
                if (admob.Admob.Instance().isInterstitialReady())
                {
                    admob.Admob.Instance().showInterstitial();
                    admob.Admob.Instance().loadInterstitial();
                }
                else if (Advertisement.IsReady())
                    Advertisement.Show();

                else if (Heyzap.HZInterstitialAd.IsAvailable())
                {
                    Heyzap.HZInterstitialAd.Show();
                    Heyzap.HZInterstitialAd.Fetch();
                }
                else
                {
                    StartApp.StartAppWrapper.showAd();
                    StartApp.StartAppWrapper.loadAd();
                   
                }
                outcomeAdAllowed = false;
            }

            yield return new WaitForSeconds(1.5f);
        Time.timeScale = 0;
        action_Cam.HaveAnotherTimeSytem = true;
    }
    // Call this to fail the level when a civilian got killed
    public void CivilianGotKilled()
    {
        
        // Unlike LevelFailed, the panel appears at once, and the freeze comes one second later
        // through Invoke, which also counts scaled time.
        FailedPanel.SetActive(true);

        if (outcomeAdAllowed == true)
        {
            admob.Admob.Instance().showBannerRelative(new admob.AdSize(468, 60), admob.AdPosition.TOP_CENTER, 0, "FailAd");
            admob.Admob.Instance().removeBanner("GamePlay");
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
            else if (Advertisement.IsReady())
                Advertisement.Show();

            else if (Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.Show();
                Heyzap.HZInterstitialAd.Fetch();
            }
            else
            {
                StartApp.StartAppWrapper.showAd();
                StartApp.StartAppWrapper.loadAd();
             }
            
            outcomeAdAllowed = false;
        }

        Invoke("StopTime", 1f);
    }
    /// <summary>
    /// Target of Invoke by name, so the string in CivilianGotKilled must match this method's name
    /// exactly.
    /// </summary>
    private void StopTime()
    {

        action_Cam.HaveAnotherTimeSytem = true;
        Time.timeScale = 0;
    }

    
}
