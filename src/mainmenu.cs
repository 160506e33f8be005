/*
 * Runs the main menu: it switches between the main, truck, level, settings, quit and loading
 * panels, and buys trucks with coins. Start restores saved state from PlayerPrefs: owned trucks,
 * coins, the sound setting and the unlocked level buttons. UI buttons call Buttons with a name
 * string, or call leftRight, Truckselection, levelselection and leveltime directly. The chosen
 * truck, level and level time are kept in static fields, so they survive the scene load in
 * loadLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour
{
	public static int currentlevel = 2;
	public static float currenttimeoflevel =130;
	public static int currentmode;
	public static int currentTruck;
	public GameObject playButton;
	public GameObject playButtonTruck;
	public GameObject BuyButton;
	public Text ScoreText;
	public GameObject mainPanel;
	public GameObject TruckSelectionPanel;
	public GameObject LevelSelectionPanel;
	public GameObject quitPanel;
	public GameObject settingPanel;
	public GameObject notEnoughCoinsPanel;
	public GameObject LoadingScreenPanel;
	public GameObject soundBtn;

	/// <summary>
	/// Buy reads this list at Truckindex, so it needs an entry for each index 0..3 that leftRight
	/// can reach.
	/// </summary>
	public List<int> TruckPrices = new List<int> ();
	public GameObject Truck1;
	public GameObject Truck2;
	public GameObject Truck3;
	public GameObject Truck4;
	public GameObject rightButton;
	public GameObject LeftButton;
	/// <summary>
	/// Child index of the truck shown under Trucks; leftRight keeps it within 0..3.
	/// </summary>
	public int Truckindex;

	public static bool isSound;

	public AudioSource audio;
	public AudioClip Buttonaudiclip;
	public Sprite[] musicONOff;
	public Sprite[] soundONOff;

	public GameObject lvls;
	public GameObject lockButton1;
	public GameObject lockButton2;
	public GameObject lockButton3;
	public GameObject Trucks;

	/// <summary>
	/// When this is true at Start, the menu opens straight on level selection; Start then clears
	/// it.
	/// </summary>
	public static bool levleselect = false;

	public static mainmenu instance;


	/// <summary>
	/// Start adds the saved coin count to this field for display; Buy reads and writes the saved
	/// count directly.
	/// </summary>
	public float coins;

	void Start ()
	{
		instance = this;

		// WaitForSeconds runs on scaled time, so a timeScale left at 0 by an earlier scene would
		// stall the loading-panel coroutines.
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (levleselect == true) {
			mainPanel.SetActive (false);
			TruckSelectionPanel.SetActive (false);
			LevelSelectionPanel.SetActive (true);
			StartCoroutine ("crossLoading");
		} else {
			mainPanel.SetActive (true);
		}

		Truckindex = 0;

		// Lock overlays are hidden for trucks saved as owned; truck 0 has no lock button.
		if (PlayerPrefs.GetInt ("Truck1") == 1) {
			lockButton1.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("Truck2") == 1) {
			lockButton2.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("Truck3") == 1) {
			lockButton3.SetActive (false);
		}
		coins += PlayerPrefs.GetInt ("coins");
		ScoreText.text = coins.ToString ();
		UnityEngine.Debug.Log ("score " + coins);
		// The saved value 0 means sound on, so a first run with no saved key starts with sound.
		isSound = PlayerPrefs.GetInt ("sound", 0) == 0;
		if (isSound == true) {
			soundBtn.GetComponent<Image> ().sprite = soundONOff [0];
		} else {
			soundBtn.GetComponent<Image> ().sprite = soundONOff [1];
			    print ("sound off");

		}
		// Pausing the listener silences all audio while sound is off.
		AudioListener.pause = !isSound; 
		// Truck 0 is always marked owned, so the first truck can be played without buying it.
		PlayerPrefs.SetInt ("Truck0", 1);

		// Enables level buttons 0 through the saved level, inclusive; with no saved level only the
		// first button is enabled.
		for (int i =0; i<=PlayerPrefs.GetInt("level"); i++) {

			lvls.transform.GetChild (i).GetComponent<Button> ().interactable = true;
		}




		levleselect = false;
	}

	public IEnumerator crossLoading ()
	{
		yield return new WaitForSeconds (2f);
		LoadingScreenPanel.SetActive (false);
	}

	void Update ()
	{
		// Escape acts only while the main panel is open, and swaps it for the quit prompt.
		if (Input.GetKeyDown (KeyCode.Escape) && mainPanel.activeSelf == true) {
			mainPanel.SetActive (false);
			quitPanel.SetActive (true);
		}


	}



	public IEnumerator modeloadingPanel ()
	{
		yield return new WaitForSeconds (3f);
		LoadingScreenPanel.SetActive (false);
	}

	/// <summary>
	/// Each name is checked by its own if, and an unknown name does nothing.
	/// </summary>
	public void Buttons (string btn_name)
	{

		if (btn_name == "play") {
			LoadingScreenPanel.SetActive (true);
			AdsManager.Instance.ShowInterstitial ();

				

			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			TruckSelectionPanel.SetActive (true);
			mainPanel.SetActive (false);
			StartCoroutine ("modeloadingPanel");
		}

		// Steps back one panel, checking the panels in this order; only the first open panel is
		// handled.
		if (btn_name == "back") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			if (mainPanel.activeSelf) {
				mainPanel.SetActive (false);
				quitPanel.SetActive (true);
				AdsManager.Instance.ShowInterstitial ();
			} else if (TruckSelectionPanel.activeSelf) {
				TruckSelectionPanel.SetActive (false);
				mainPanel.SetActive (true);
				quitPanel.SetActive (false);
				LoadingScreenPanel.SetActive (true);
				StartCoroutine ("modeloadingPanel");
			} else if (LevelSelectionPanel.activeSelf) {
				LevelSelectionPanel.SetActive (false);
				TruckSelectionPanel.SetActive (true);
				quitPanel.SetActive (false);
			} else if (settingPanel.activeSelf) {
				settingPanel.SetActive (false);
				mainPanel.SetActive (true);
			}
		}
		if (btn_name == "setting") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			settingPanel.SetActive (true);
			mainPanel.SetActive (false);
		}
		if (btn_name == "quitYes") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);

			// Kill skips the save that a normal quit makes.
			PlayerPrefs.Save ();
			Process.GetCurrentProcess ().Kill ();

		}
		if (btn_name == "quitNo") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			quitPanel.SetActive (false);
			mainPanel.SetActive (true);
			AdsManager.Instance.Level_Exit_CB_Unity_Admob ();
		}

		if (btn_name == "Ok") {
			audio.PlayOneShot (Buttonaudiclip, 1f);
			notEnoughCoinsPanel.SetActive (false);
			print ("not enough coins closed");
		}
		// Buying only works while the truck panel is open. With 500 saved coins and a price of 300
		// at index 2, the saved count becomes 200 and Truck2 is set to 1.
		if (btn_name == "Buy") {
			audio.PlayOneShot (Buttonaudiclip, 1f);
			print ("Buy Button should be active");
			if (TruckSelectionPanel.activeSelf) {
				if (PlayerPrefs.GetInt ("coins") >= TruckPrices [Truckindex]) {
					PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") - TruckPrices [Truckindex]);
					PlayerPrefs.SetInt ("Truck" + Truckindex, 1);
					ScoreText.text = PlayerPrefs.GetInt ("coins").ToString ();

					// Owned trucks are checked again so the lock of the truck just bought
					// disappears.
					if (PlayerPrefs.GetInt ("Truck1") == 1) {
						lockButton1.SetActive (false);
					}
					if (PlayerPrefs.GetInt ("Truck2") == 1) {
						lockButton2.SetActive (false);
					}
					if (PlayerPrefs.GetInt ("Truck3") == 1) {
						lockButton3.SetActive (false);
					}
					playButtonTruck.SetActive (true);
					BuyButton.SetActive (false);
				} else {
					notEnoughCoinsPanel.SetActive (true);
					print ("not enough coins pannel");
				}
			}
		}
		if (btn_name == "rateUs") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			print ("RateButton Pressed");
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
		}
		if (btn_name == "more") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			print ("MoreButton Pressed");
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
		}


		if (btn_name == "sound") {
			GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
			// The saved value is 0 for on and 1 for off, matching how Start reads it.
			isSound = !isSound; 
			if (isSound == true) {
				PlayerPrefs.SetInt ("sound", 0);
				soundBtn.GetComponent<Image> ().sprite = soundONOff [0];
				print ("sound on");

			} else {
				PlayerPrefs.SetInt ("sound", 1);
				soundBtn.GetComponent<Image> ().sprite = soundONOff [1];
				print ("sound off");
			}
			AudioListener.pause = !isSound; 

		}
	}

	/// <summary>
	/// The chosen level goes into a static field before loadLevel switches scenes, so the next
	/// scene can read it.
	/// </summary>
	public  void levelselection (int level)
	{
		LoadingScreenPanel.SetActive (true);

		AdsManager.Instance.Level_Selection_Admob_Unity_CB ();
		currentlevel = level;
		GetComponent<AudioSource> ().PlayOneShot (Buttonaudiclip, 1.0f);
		StartCoroutine ("loadLevel");
		print (currentlevel);

	}

	/// <summary>
	/// Stores the time limit for the level; unlike levelselection, it loads no scene.
	/// </summary>
	public void leveltime (float time)
	{
		LoadingScreenPanel.SetActive (true);
		AdsManager.Instance.ShowInterstitial ();
		currenttimeoflevel = time;
		print (currenttimeoflevel);
	}

	public IEnumerator loadLevel ()
	{
		// Loads the scene at build index 2.
		Application.LoadLevel (2);
		yield return new WaitForSeconds (5f);
		LoadingScreenPanel.SetActive (false);
	}

	/// <summary>
	/// Records the displayed truck as the chosen one and moves on to level selection.
	/// </summary>
	public void Truckselection ()
	{
		audio.PlayOneShot (Buttonaudiclip, 1f);
		currentTruck = Truckindex;
		LoadingScreenPanel.SetActive (true);
		LevelSelectionPanel.SetActive (true);
		TruckSelectionPanel.SetActive (false);
		StartCoroutine ("modeloadingPanel");
		print (currentTruck);
	}

	/// <summary>
	/// Right from 3 wraps to 0 and left from 0 wraps to 3. Any other string leaves the index
	/// unchanged but still refreshes the display. Only the selected child of Trucks stays active,
	/// and Play or Buy is shown depending on whether that truck is owned.
	/// </summary>
	public void leftRight (string indx)
	{
		if (TruckSelectionPanel.activeSelf) {
			if (indx == "right") {
				audio.PlayOneShot (Buttonaudiclip, 1f);
				Truckindex++;
			} else if (indx == "left") {
				audio.PlayOneShot (Buttonaudiclip, 1f);
				Truckindex--;
			}
			if (Truckindex > 3) {
				Truckindex = 0;
			} else if (Truckindex < 0) {
				Truckindex = 3;
			}
			foreach (Transform child in Trucks.transform) {
				child.gameObject.SetActive (false);
			}
			Trucks.transform.GetChild (Truckindex).gameObject.SetActive (true);
			if (PlayerPrefs.GetInt ("Truck" + Truckindex) == 1) {
				playButtonTruck.SetActive (true);
				BuyButton.SetActive (false);
			} else {
				BuyButton.SetActive (true);
				playButtonTruck.SetActive (false);
			}
		}
	}
}
