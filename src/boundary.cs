/*
 * Casts a ray forward each frame and shows the SpriteRenderer of any layer 9 object it hits. When
 * the hit object changes, the previous one is hidden, and when nothing is hit, both are hidden.
 */
using UnityEngine;

public class boundary : MonoBehaviour {

	public float rayDistance;
	private GameObject previous;
	private GameObject current;
	void Update () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position,transform.forward,out hit, rayDistance))
		{
			// Hits on other layers leave the current highlight unchanged.
			if(hit.collider.gameObject.layer == 9 ){
				hit.collider.GetComponent<SpriteRenderer>().enabled = true;
				current = hit.collider.gameObject;
				if(!previous)
				{
					previous = current;
				}
				if(hit.collider.gameObject != previous)
				{
					previous.GetComponent<SpriteRenderer>().enabled  = false;
					previous = current;
				}
			}
		}
		else{
			if(previous)
			{
				previous.GetComponent<SpriteRenderer>().enabled = false;
				previous = null;
			}
			if(current)
			{
				current.GetComponent<SpriteRenderer>().enabled = false;
				current = null;
			}
		}
		
	}
}
