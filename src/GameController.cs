/*
 * Runs one mission scene. Awake reads the chosen level and jet from PlayerPrefs, places that jet
 * at the matching spawn point, and schedules the objective typing and level activation with
 * Invoke. ActivateLevels turns on the level object and counts Enemy-tagged objects into the static
 * targets; three seconds later BattleOn allows the completion check. Update copies HP and the
 * target count into the UI and schedules the game-over panel or the level-complete reward once
 * each, guarded by flags. The button handlers restore Time.timeScale before resuming or loading,
 * because that global value carries over to the next scene.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ControlFreak2;

public class GameController : MonoBehaviour {
	
	
	public GameObject[] playerJets;
	public GameObject[] levels;
	public GameObject[] spawnPoints;
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject levelCompletePanel;
	public Text targetsText;
	public GameObject missionAccomplishedText;
	public Slider hp;
	public Text hpText;
	public GameObject calliberationgImage;
	public GameObject joyStickControls;
	public GameObject tiltControls;

	private DamageManager Player;
	private PlayerController  playerController;

	/// <summary>
	/// Latch flags so the death and completion branches in Update schedule their delayed panels
	/// only once.
	/// </summary>
	private bool playerDeadOnce;
	private bool levelCompleteOnce;
	/// <summary>
	/// Stays false until BattleOn, so the zero target count left by Awake cannot complete the level
	/// before enemies are counted.
	/// </summary>
	private bool LevelsActivated;
	private int levelNo;
	private int playerSelected;
	private float playerMaxHp;
	/// <summary>
	/// Static, so it is shared across instances and reachable from other scripts; Awake resets it
	/// because statics keep their value across scene reloads.
	/// </summary>
	public static int targets;
	private TouchButtonSpriteAnimator changeControlSprite;
	private string objectiveText;

	void Awake() {
		targets = 0;
		levelNo = PlayerPrefs.GetInt ("StartLevel", 0);
		playerSelected = PlayerPrefs.GetInt ("PlayerSelected", 0);
		AudioListener.volume = 0.2f;
		// StartLevel indexes spawnPoints here and levels later; a value outside 0 to 9 matches no
		// case, leaving the jet inactive and objectiveText null.
		switch(levelNo){

		case 0:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [0].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [0].transform.rotation;
			objectiveText = "Destroy the incomming enemy Aircraft, follow the radar to detect enemy postion.";
			break;

		case 1:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [1].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [1].transform.rotation;
			objectiveText = "Good Work!, your skills are improving. In this mission destroy incomming enemy targets that are showing on your radar.";
			break;

		case 2:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [2].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [2].transform.rotation;
			objectiveText = "Destroy all targets that are showing on your radar, watch out for the anti aircraft gun and destroy it.";
			break;

		case 3:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [3].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [3].transform.rotation;
			objectiveText = "Destroy all enemy target's that are showing on your radar, Follow those targets and destroy them.";
			break;

		case 4:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [4].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [4].transform.rotation;
			objectiveText = "Destroy all targets that are showing on your radar, watch out for anti aircraft guns and destroy enemy convoy.";
			break;
		
		case 5:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [5].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [5].transform.rotation;
			objectiveText = "This is a challenging mission, you have to destroy both anti aircraft guns and all incomming enemy jets. Aim your targets with precision.";
			break;
		
		case 6:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [6].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [6].transform.rotation;
			objectiveText = "Destroy all targets that are showing on your radar, watch out for anti aircraft guns and destroy enemy convoy's.";
			break;
		
		case 7:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [7].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [7].transform.rotation;
			objectiveText = "Attention! this is a Dogfight, there are too many incomming enemy aircrafts, Aim your targets precisely and destroy them all.";
			break;
		
		case 8:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [8].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [8].transform.rotation;
			objectiveText = "Destroy all targets that are showing on your radar, watch out for anti aircraft guns and destroy all enemy convoy's.";
			break;
		
		case 9:
			playerJets [playerSelected].SetActive (true);
			playerJets [playerSelected].transform.position = spawnPoints [9].transform.position;
			playerJets [playerSelected].transform.rotation = spawnPoints [9].transform.rotation;
			objectiveText = "Destroy all targets that are showing on your radar, watch out for anti aircraft guns and destroy all enemy convoy's.";
			break;

		}

		// With tilt controls the calibration image shows and time freezes after 0.4 s. Invoke runs
		// on scaled time, so the 0.8 s and 0.9 s calls below then wait until Collaborate sets
		// timeScale back to 1.
		if (PlayerPrefs.GetString ("controls", "tilt") == "tilt") {
			calliberationgImage.SetActive (true);
			Invoke ("stopTime", 0.4f);
		} else {
			calliberationgImage.SetActive (false);
			Time.timeScale = 1;
		}
		Invoke("EnableObjTextPanel",0.8f);
		Invoke ("ActivateLevels", 0.9f);
	}

	void EnableObjTextPanel(){
		GetComponent<TextTyper> ().anim.enabled = true;
		Invoke ("EnableObjText", 1.3f);
	}

	void EnableObjText(){
		GetComponent<TextTyper> ().Messenger (objectiveText);

	}

	void stopTime() { Time.timeScale = 0; }

	/// <summary>
	/// Awake runs before Start, so objects Awake activated are already active and can be found by
	/// FindObjectOfType, which skips inactive ones.
	/// </summary>
	void Start () {
		playerController = FindObjectOfType<PlayerController> ();
		Player = playerController.GetComponent<DamageManager>();
		// The HP at start becomes the slider maximum, so the bar starts full.
		playerMaxHp = Player.HP;
		hp.maxValue = playerMaxHp;
		if (PlayerPrefs.GetString ("controls", "tilt") == "tilt") {
			playerController.Acceleration = true;
			tiltControls.SetActive (true);
			joyStickControls.SetActive (false);
		} else {
			playerController.Acceleration = false;
			joyStickControls.SetActive (true);
			tiltControls.SetActive (false);
		}
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
		GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
	}
	
	void Update () {
		
		// Pausing freezes time, and Resume undoes it; an ad is shown if one is ready.
		if(CF2Input.GetKeyDown(KeyCode.P))
		{
			Time.timeScale = 0;
			pausePanel.SetActive (true);
			if(Advertisement.IsReady()){
				Advertisement.Show();
			}
		}
		
		// On death the game-over panel is scheduled 5 s later unless the level was already
		// completed; the flag stops this from being rescheduled every frame.
		if (Player.dead && !playerDeadOnce && !levelCompleteOnce) {
			Invoke ("PlayerDeadPanel", 5f);
			playerDeadOnce = true;
			hp.gameObject.transform.GetChild(1).gameObject.SetActive (false);
		}
		hp.value = Player.HP;
		hpText.text = hp.value.ToString()+"%";
		targetsText.text = targets.ToString ();
		// Completion needs zero targets after BattleOn and a player object that still exists,
		// since a destroyed Unity object tests false. The panel turns on now and the reward
		// follows 5 s later.
		if (targets <= 0 && !levelCompleteOnce && LevelsActivated  && Player) {
			Invoke ("LevelComplete",5f);
			levelCompletePanel.SetActive (true);
			levelCompleteOnce = true;
		}

		if (levelCompleteOnce && Player) {
			missionAccomplishedText.SetActive (true);
		} else {
			missionAccomplishedText.SetActive (false);
		}
	}


	/// <summary>
	/// Falls back to the interstitial when no Advertisement ad is ready, then requests the next
	/// interstitial.
	/// </summary>
	void PlayerDeadPanel(){
		gameOverPanel.SetActive (true);
		if(Advertisement.IsReady()){
			Advertisement.Show();
		}
		else{
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
		}
	}

	/// <summary>
	/// Runs 5 s after completion was detected and checks again that the player object still exists.
	/// </summary>
	void LevelComplete(){
		if (Player) {
			Vector3 Scale = levelCompletePanel.transform.localScale;
			Scale.x = 1.0f;
			levelCompletePanel.transform.localScale = Scale;
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 500);
			// Progress only moves forward: finishing StartLevel 3 with JetsLevelCompleted at 2
			// stores 4, while a stored 5 stays 5.
			if (PlayerPrefs.GetInt ("JetsLevelCompleted", 0) <= PlayerPrefs.GetInt ("StartLevel", 0)) {
				PlayerPrefs.SetInt ("JetsLevelCompleted", PlayerPrefs.GetInt ("StartLevel") + 1);
			}
			if(Advertisement.IsReady()){
				Advertisement.Show();
			}
			else{
				GoogleMobileAdsScript.Instance.ShowRewardBasedVideo ();
				GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();

			}
			Player.gameObject.GetComponent<AudioSource> ().mute = true;
		} else {
			// If the player was destroyed during the delay, the completion flag and panel are
			// undone; Update will not trigger completion again while Player tests false.
			levelCompleteOnce = false;
			levelCompletePanel.SetActive (false);
		}
	}


	public void Resume()
	{
		Time.timeScale = 1;
		pausePanel.SetActive (false);
	}
	/// <summary>
	/// Each navigation handler resets timeScale first, because a paused value would carry into the
	/// loaded scene.
	/// </summary>
	public void Home()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
	}
	/// <summary>
	/// Scene 2 is the index that the menu's PlayLevel loads, so this reloads the mission with the
	/// StartLevel still stored in PlayerPrefs.
	/// </summary>
	public void Restart()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (2);
	}
	public void Next()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (1);
	}

	public void RateUs(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.mellerel.real.combat.war.airfighters.game");
	}

	/// <summary>
	/// Used by the calibration button shown under tilt controls: it calibrates the accelerometer,
	/// lets frozen time and pending Invokes resume, and raises the volume that Awake set to 0.2.
	/// </summary>
	public void Collaborate(GameObject button){
		playerController.calibrateAccelerometer();
		Time.timeScale = 1;
		button.SetActive (false);
		AudioListener.volume = 1;
	}

	/// <summary>
	/// Enables the level object for levelNo, then counts Enemy-tagged objects, including those in
	/// the level just activated.
	/// </summary>
	void ActivateLevels() {
		switch (levelNo) {

		case 0:
		levels[0].SetActive(true);
			break;

		case 1:
			levels[1].SetActive(true);
			break;

		case 2:
			levels[2].SetActive(true);
			break;

		case 3:
			levels[3].SetActive(true);
			break;

		case 4:
			levels[4].SetActive(true);
			break;

		case 5:
			levels[5].SetActive(true);
			break;

		case 6:
			levels[6].SetActive(true);
			break;

		case 7:
			levels[7].SetActive(true);
			break;

		case 8:
			levels[8].SetActive(true);
			break;

		case 9:
			levels[9].SetActive(true);
			break;
		
	}
	targets = GameObject.FindGameObjectsWithTag ("Enemy").Length;
	Invoke ("BattleOn", 3);
}
	void BattleOn () {
		LevelsActivated = true;
	}
}
