using UnityEngine;

public class MenuHandler : MonoBehaviour {

	// Sound is on unless the menu turns it off.
	public static bool soundHandle = true;
}
