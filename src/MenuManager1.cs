using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
/// <summary>
/// Main menu. It handles the panels, jet browsing and buying, control mode, music, and coin rewards
/// from ads.
/// </summary>
public class MenuManager1 : MonoBehaviour {

	public GameObject mainMenuPanel;
	public GameObject weaponsPanel;
	public GameObject levelSelectionPanel;
	public GameObject settingsPanel;
	public GameObject BonusPanel;
	public GameObject LoadingPanel;
	public GameObject rateUsPanel;
	public GameObject moreGamesPanel;

	
	public Text coins;
	public Sprite musicOff;
	public Sprite musicOn;
	public Button musicButton;
	public Text UnsuffiecentBalance;
	public Text PurchaseSuccesfully;

	public GameObject[] guns;
	public GameObject GunsParents;
	public GameObject notAvailableTxt;
	public GameObject selectControllerTxt;
	public Toggle tilt;
	public Toggle joystick;
	
	public static AudioSource bClick;  // Button Click audio source.
	private bool music; //Music switch bool.

	
	// Use this for initialization
	void Start () {
		coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
		bClick = mainMenuPanel.transform.root.GetComponent<AudioSource> ();  // getting the audio source.
		Time.timeScale = 1.0f; 
		music = true; //intial value given to the music switch.
		if (PlayerPrefs.GetString ("controls", "tilt") == "tilt") {
			tilt.isOn = true;
			joystick.isOn = false;
		} else {
			tilt.isOn = false;
			joystick.isOn = true;
		}
		GoogleMobileAdsScript.Instance.RequestInterstitial ();

	}

	void Update(){
	}



	//This is the code for Play button that will activate and dectivate specific panels.
	public void Play ()
	{	
		bClick.Play ();
		mainMenuPanel.SetActive (false);
		weaponsPanel.SetActive (true);
		// Children with one-character names are jet pages. Their child index is used as the guns
		// index, so they must come first and in the same order as guns.
		for (int i = 0; i < weaponsPanel.transform.childCount; i++) {
			if (weaponsPanel.transform.GetChild (i).name.Length == 1 && weaponsPanel.transform.GetChild (i).gameObject.activeSelf) {
				guns [i].SetActive (true);
			}
		} 
		levelSelectionPanel.SetActive (false);
		settingsPanel.SetActive (false);
		BonusPanel.SetActive (false);
		LoadingPanel.SetActive (false);
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	//This is the code for Settings button that will activate and dectivate specific panels.
	public void Settings ()
	{	
		bClick.Play ();
		settingsPanel.SetActive (true);
		settingsPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", false);
	}

	//Rate us panel
	public void RateUsPanel(){
		bClick.Play ();
		rateUsPanel.SetActive (true);
		rateUsPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", false);
	}

	// more games panel
	public void MoreGamesPanel(){
		bClick.Play ();
		moreGamesPanel.SetActive (true);
		moreGamesPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", false);
	}

	//this is the code for next weapon button.
	public void NextWeapon(GameObject next)
	{	bClick.Play ();
		// Button names must be plain integers, or int.Parse throws. The name is the guns index.
		guns[int.Parse (next.name)].SetActive (true);
		next.SetActive (true);
	}

	//this is the code for current weapon button.
	public void thisWeapon(GameObject th)
	{
		bClick.Play ();
		guns[int.Parse (th.name)].SetActive (false);
		th.SetActive (false);
	}

	//this is the code for previous weapon button.
	public void PrevWeapon(GameObject prev)
	{
		bClick.Play ();
		guns[int.Parse (prev.name)].SetActive (true);
		prev.SetActive (true);			
	}

	//this is the code for select button.
	public void SelectWeapon(GameObject thisButton)
	{
		bClick.Play ();
		// The page's name becomes PlayerSelected, which the mission uses to index playerJets.
		PlayerPrefs.SetInt ("PlayerSelected", int.Parse(thisButton.transform.parent.gameObject.name));
		mainMenuPanel.SetActive (false);
		weaponsPanel.SetActive (false);
		levelSelectionPanel.SetActive (true);
		settingsPanel.SetActive (false);
		BonusPanel.SetActive (false);
		LoadingPanel.SetActive (false);
		foreach (GameObject i in guns) {
			i.SetActive (false);
		}
		// Unity Ads is tried first. Otherwise an AdMob interstitial is shown and the next one
		// requested.
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		} else {
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
		}
	}

	//this is code for deactivating panels.
	public void DeactivateMenu (GameObject thisPanel)
	{
		bClick.Play ();
		foreach (GameObject i in guns) {
			i.SetActive (false);
		}
		thisPanel.SetActive (false);
	}
	//this is code for activating panels.
	public void ActivateMenu (GameObject thisPanel)
	{
		bClick.Play ();
		GunsParents.SetActive (true);
		thisPanel.SetActive (true);
		if (thisPanel.transform.name == "Weapons") {
			for (int i = 0; i < weaponsPanel.transform.childCount; i++) {
				if (weaponsPanel.transform.GetChild (i).name.Length == 1 && weaponsPanel.transform.GetChild (i).gameObject.activeSelf) {
					guns [i].SetActive (true);
				}
			} 
		}
	}

	//this code is for load screero play button. which when pressed loads the level.
	public void PlayLevel(int n)
	{
		bClick.Play ();
		levelSelectionPanel.SetActive (false);
		// This is set before the loading panel is enabled, because Loadiing reads it on its first
		// frames. The mission handles n from 0 to 9.
		Loadiing.loadScene = 2;
		LoadingPanel.SetActive (true);
		PlayerPrefs.SetInt ("StartLevel", n);
	}

	//this functions switches in between music ON and OFF.
	public void MusicToggle()
	{
		// music starts true on every Start, so the muted state is not kept after reloading the
		// menu.
		music = !music;
		bClick.Play ();
		if (!music) {
			musicButton.gameObject.GetComponent <Image> ().sprite = musicOff;
			GetComponent<AudioSource> ().mute = true;
		} else {
			musicButton.gameObject.GetComponent <Image> ().sprite = musicOn;
			GetComponent<AudioSource> ().mute = false;
		}
	}

	//this function is called when cross button of setting panel is pressed.
	public void CloseSettings()
	{  
		// This only signals the animator. The panel object stays active.
		settingsPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", true);
	}

	//this function is called when cross button of rate us panel is pressed.
	public void CloseRateuspanel()
	{  
		rateUsPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", true);
	}
	//this function is called when cross button of more games panel is pressed.
	public void CloseMoreGamesPanel()
	{  
		moreGamesPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", true);
	}

	//this function is called when cross button of bonus panel is pressed.
	public void CloseBonusPanel()
	{
		BonusPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", true);
		GunsParents.SetActive (true);
	}

	void AdmobAD(){
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	public void CrossPromotionAd(){
		AdmobAD ();
	}

	//quit funtion
	public void quit()
	{
		bClick.Play ();
		Application.Quit ();
	}

	//Buy.
	public void BuyWeapon(GameObject buyButton)
	{
		// The price is read from the button's own label, which must be an integer. The purchase
		// key is the page name, and UnlockWeapons checks that key for "Unlocked".
		int price = int.Parse (buyButton.GetComponentInChildren<Text> ().text);
		if (PlayerPrefs.GetInt ("Coins", 0) < price) {
			UnsuffiecentBalance.gameObject.SetActive (true);
		} else {
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - price);
			PlayerPrefs.SetString (buyButton.transform.parent.gameObject.name, "Unlocked");
			coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
			PurchaseSuccesfully.gameObject.SetActive (true);
			buyButton.gameObject.SetActive (false);
			GameObject.Find ("Select").GetComponent<Image> ().enabled = true;
		}
	}

	//bonus button for showing bonus panel.
	public void BonusButton(){
		GunsParents.SetActive (false);
		BonusPanel.SetActive (true);
		BonusPanel.GetComponent<Animator> ().SetBool ("PauseMenuOff", false);
	}

	//function for reward based ad
	public void ShowRewardedAd()
	{
		Debug.Log (Advertisement.IsReady ("rewardedVideo"));
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}else {
			StartCoroutine (NotAvailableText ());
		}
	}

	/// <summary>
	/// Only switching on saves a mode. Switching off keeps the saved mode and shows the prompt.
	/// </summary>
	public void Tilt(bool value){
		if (value) {
			PlayerPrefs.SetString ("controls", "tilt");
			selectControllerTxt.SetActive (false);
		} else {
			selectControllerTxt.SetActive (true);
		}
	}
	public void JoyStick(bool value){
		if (value) {
			PlayerPrefs.SetString ("controls", "joystick");
			selectControllerTxt.SetActive (false);
		} else {
			selectControllerTxt.SetActive (true);
		}
	}

	//function to handle ad results.
	void HandleShowResult (ShowResult result)
	{
		// Only a fully watched video pays the 1000 coins. Skipped and failed results pay nothing.
		switch (result)
		{
		case ShowResult.Finished:
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 1000);
			coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	//not available text animation
	IEnumerator NotAvailableText(){
		notAvailableTxt.SetActive (true);
		yield return new WaitForSeconds (1);
		notAvailableTxt.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		notAvailableTxt.SetActive (true);
		yield return new WaitForSeconds (1);
		notAvailableTxt.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		notAvailableTxt.SetActive (true);
		yield return new WaitForSeconds (1);
		notAvailableTxt.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		notAvailableTxt.SetActive (true);
		yield return new WaitForSeconds (1);
		notAvailableTxt.SetActive (false);
	}

}
