/*
 * Unlocks a level button when level is at most JetsLevelCompleted, which is read once in Start.
 * With 4 stored, levels 0 to 4 are enabled and hide their first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconController : MonoBehaviour {

	public int level ;
	private int levelsCompleted;
	
	void Start () {
		levelsCompleted= PlayerPrefs.GetInt("JetsLevelCompleted",0);
	}
	
	void Update () {

		if (level <= levelsCompleted) {
			GetComponent<Button> ().enabled = true;
			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		} else {
			GetComponent<Button> ().enabled = false;	
		}
		
	}
}
