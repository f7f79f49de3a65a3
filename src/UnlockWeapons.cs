/*
 * Removes this lock when the PlayerPrefs key named after the parent reads Unlocked, and enables
 * the select image instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockWeapons : MonoBehaviour {

	public GameObject select;


	void Start () {
		if (PlayerPrefs.GetString (transform.parent.gameObject.name, "locked") == "Unlocked") {
			GetComponent<Image> ().enabled = false;
			select.GetComponent<Image> ().enabled = true;
			Destroy (gameObject);
		}
	}

}
