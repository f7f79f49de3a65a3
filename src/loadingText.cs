/*
 * Cycles the text through TextArray at speed entries per second, wrapping to the first entry after
 * the last.
 */
using UnityEngine;
using UnityEngine.UI;


public class loadingText : MonoBehaviour {

	public Text loading;
	public string[] TextArray;
	private float index;
	public float speed = 3f; 

	void Start () {

	}

	void Update () {
		loading.text = TextArray [Mathf.RoundToInt(index)];
		index +=speed*Time.deltaTime;
		if(index >  TextArray.Length-1)
			index = 0;
	}
}
