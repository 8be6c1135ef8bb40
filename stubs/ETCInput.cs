// Replacement for the on-screen joystick asset's input class: named axes that the joystick (here,
// the start) sets and GetAxis reads.
using System.Collections.Generic;

public static class ETCInput {
	static Dictionary<string, float> axes = new Dictionary<string, float> ();

	public static void SetAxis (string axisName, float value){
		axes[axisName] = value;
	}

	/// <summary>0 for an axis never moved.</summary>
	public static float GetAxis (string axisName){
		float value;
		axes.TryGetValue (axisName, out value);
		return value;
	}
}
