/*
 * Creates one static SaveData in Awake and loads it; static Load and Save then reuse it.
 */
using UnityEngine;

public class _Save : MonoBehaviour {
	#region Save
	public static SaveData saveData;

	public static void Load() {
			saveData.Load ();
	}

	public static void Save() {
			saveData.Save ();
	}

	void Awake () {
		saveData = new SaveData();
			Load ();
	}
	#endregion
}
