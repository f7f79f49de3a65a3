/*
 * Eases a fill bar toward 1 and shows it as a percentage; it shows one interstitial past 0.55 and
 * loads the scene in loadScene past 0.9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loadiing : MonoBehaviour {


	public Image loading;
	public Text loadTxt;
	public float speed;
	public bool once;
	public bool loadOnce;
	public static int loadScene;

	void Start () {
		once = false;
		loadOnce = false;
	}
	
	void Update () {
		// Each frame closes only a fraction of the gap, so the fill never quite reaches 1; the
		// thresholds therefore sit below it.
		loading.fillAmount = Mathf.Lerp (loading.fillAmount, 1, speed * Time.deltaTime);
		loadTxt.text = Mathf.Round (loading.fillAmount * 100).ToString()+"%";
		if(loading.fillAmount > 0.9f && !loadOnce)
		{
			print (loadScene);
			SceneManager.LoadSceneAsync(loadScene);
			loadOnce = true;
		}
		if (loading.fillAmount > 0.55f && !once) {
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
			once = true;
		}
	

	}
}
