using UnityEngine;
using UnityEngine.UI;

public class PurchaseFadeOut : MonoBehaviour {

	public Color temp;
	public float fadeSpeed = 1.5f;


	// Use this for initialization
	void Start () {
		temp = GetComponent<Text> ().color;
	}
	
	// Update is called once per frame
	void Update () {

		// At alpha 0.3 the text restores its starting color before hiding, so the next activation
		// shows it at full strength.
		if (GetComponent<Text> ().color.a > 0.3f) {
			GetComponent<Text> ().color = Color.Lerp (GetComponent<Text> ().color, Color.clear, fadeSpeed * Time.deltaTime);
		} else {
			GetComponent<Text> ().color = temp;
			gameObject.SetActive (false);
		}

	}
}
