using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a message into the objective panel's text, a letter at a time.
/// </summary>
public class TextTyper : MonoBehaviour {

	public Animator anim;
	public Text text;
	public float letterPause = 0.05f;

	public void Messenger (string message) {
		StartCoroutine (TypeText (message));
	}

	IEnumerator TypeText (string message) {
		text.text = "";
		foreach (char letter in message) {
			text.text += letter;
			yield return new WaitForSeconds (letterPause);
		}
	}
}
