/*
 * Drives the weapon selection screen. Next and Previous change which model in Guns is active and
 * which of two info panels shows. Update rereads the coin total from PlayerPrefs each frame and
 * sets the lock, select and buy buttons for the current index. Index 0 is always selectable; index
 * 1 needs the "UnlockSniper" key, which BuyGun sets for 500 coins. SelectSniper stores the chosen
 * index and loads LevelSelection, and GoBack shows a loading bar for three seconds before loading
 * SelectionScene.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.UI;
using System.Collections;

public class GunSelection : MonoBehaviour {

    public GameObject[] Guns;
    /// <summary>
    /// Starts at the inspector value; Next wraps from the last gun to 0, while Previous stops at 0.
    /// </summary>
    public int gunIndex;

    public GameObject LockBtn;
	public GameObject SelectBtn;
	public GameObject buyBtn;


	/// <summary>
	/// Refreshed from PlayerPrefs every frame in Update, so BuyGun checks the value read on the
	/// latest frame.
	/// </summary>
	int coins;

	public Text buyText;
	public Text coinsText;

	public GameObject rifle1Panel;
    public GameObject rifle2Panel;

    public GameObject LoadingPanel;
    public GameObject falseNow;
    public Image fillBar;
	void Start () {

        Time.timeScale = 1;
        falseNow.SetActive(true);
        foreach (GameObject obj in Guns)
        {
            obj.SetActive(false);
            Guns[gunIndex].SetActive(true);
        }
        rifle1Panel.SetActive(true);
        rifle2Panel.SetActive(false);

        LoadingPanel.SetActive(false);

        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "GunSelectAd1");
    }

	// Update is called once per frame
	void Update () {
        if (LoadingPanel.activeInHierarchy)
        {
            // The fill rises 0.2 per second and would take about 5 s to fill, but GoBackRoutine
            // loads after 3 s, when it is at about 0.6.
            fillBar.fillAmount += 0.2f * Time.deltaTime;
        }
			coins = PlayerPrefs.GetInt("Coins");
			coinsText.text = coins.ToString ();
			// Indexes other than 0 and 1 match no branch, so the buttons keep whatever state they
			// last had.
			if (gunIndex == 0)
			{
				LockBtn.SetActive (false);
				SelectBtn.SetActive (true);
				buyBtn.SetActive (false);
			buyText.text = string.Empty;
			}

			if (gunIndex == 1 && PlayerPrefs.GetInt ("UnlockSniper") != 1)
			{
				LockBtn.SetActive (true);
				SelectBtn.SetActive (false);
				buyBtn.SetActive (true);
			buyText.text = "You Need 500 Coins To Unlock!";
			}

			if(gunIndex == 1 && PlayerPrefs.GetInt ("UnlockSniper") == 1)
			{
				LockBtn.SetActive (false);
				SelectBtn.SetActive (true);
				buyBtn.SetActive (false);
				buyText.text = string.Empty;
			}
	}

    public void SocialLinks(string _name)
    {
        switch (_name)
        {
            case "fb":
                {
                    Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
                }
                break;
            case "instagram":
                {
                    Application.OpenURL("https://www.instagram.com/examplegamestudio/");
                }
                break;
            case "twiter":
                {
                    Application.OpenURL("https://twitter.com/ExampleGameStudio");
                }
                break;
        }
    }
    public	void Next()
    {
        gunIndex++;
        // Example: with three guns, index 2 becomes 3, which is above 2, so it wraps to 0.
        if (gunIndex >Guns.Length-1)		
            gunIndex = 0;

        foreach (GameObject obj in Guns)	
        {
            obj.SetActive(false);
        }
        Guns [gunIndex].SetActive (true);
        if (gunIndex == 1)
        {
            rifle2Panel.SetActive(true);
            rifle1Panel.SetActive(false);
        }
        else
        {
            rifle1Panel.SetActive(true);
            rifle2Panel.SetActive(false);
        }

    }
    public void Previous()
    {
        // No wrap here: at index 0 the index stays 0 and the first gun is shown again.
        if (gunIndex > 0 && gunIndex < Guns.Length)		
            gunIndex--;
        
        foreach (GameObject obj in Guns)		
        {
            obj.SetActive(false);
        }
        Guns [gunIndex].SetActive (true);
        if (gunIndex == 1)
        {
            rifle2Panel.SetActive(true);
            rifle1Panel.SetActive(false);
        }
        else
        {
            rifle1Panel.SetActive(true);
            rifle2Panel.SetActive(false);
        }
    }
    public void BuyGun()
	{
		// After a purchase, the next Update reads the reduced total and the saved unlock, then
		// switches the buttons to Select.
		if (gunIndex == 1 && coins >= 500) 
		{
			coins = coins - 500;
			PlayerPrefs.SetInt ("Coins", coins);
			PlayerPrefs.SetInt ("UnlockSniper", 1);
		}

	}

	public void SelectSniper()
	{
			// Stores the raw index (0 or 1) rather than a yes or no flag.
			PlayerPrefs.SetInt ("SniperSelected",gunIndex);
            admob.Admob.Instance().removeBanner("MenuAd");
            Application.LoadLevel ("LevelSelection");
        admob.Admob.Instance().removeBanner("GunSelectAd1");
   }
	public void GoBack()
	{
        falseNow.SetActive(false);
		StartCoroutine (GoBackRoutine ());
        admob.Admob.Instance().removeBanner("MenuAd");
        admob.Admob.Instance().removeBanner("GunSelectAd1");
    }

	IEnumerator GoBackRoutine()
	{
        LoadingPanel.SetActive(true);
		// Start set the time scale to 1, so this scaled-time wait runs its full three seconds.
		yield return new WaitForSeconds (3f);
		Application.LoadLevel ("SelectionScene");
        yield return null;
	}
}
