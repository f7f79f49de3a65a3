using UnityEngine;

/// <summary>
/// The jet's hit points. GameController takes the HP at start as the maximum.
/// </summary>
public class DamageManager : MonoBehaviour {

	public int HP = 100;
	public bool dead;
}
