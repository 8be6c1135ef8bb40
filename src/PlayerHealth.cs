using UnityEngine;

/// <summary>
/// The player's health. Enemies lower health; deadbool is true while the player is alive.
/// </summary>
public class PlayerHealth : MonoBehaviour {

	public static float health;
	public static bool deadbool { get { return health > 0; } }

	void Start(){
		health = 100;
	}
}
