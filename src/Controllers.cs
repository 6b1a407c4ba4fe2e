/*
 * Each entry is wrapped as an object with a single controller key and serialized with JsonUtility,
 * so only the fields JsonUtility writes for Controller appear.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

/// <summary>
/// Stores controller entries and prints them as JSON.
/// </summary>
public class Controllers {
	public List<Controller> listOfController;

	public Controllers() {
		this.listOfController = new List<Controller>();
	}

	public override string ToString() {
		string jsonStr = "{\"controllers\":[";
		foreach (Controller controller in this.listOfController) {
			jsonStr += "{\"controller\" : ";
			jsonStr += JsonUtility.ToJson(controller);
			jsonStr += "}, ";
		}
		if (this.listOfController.Count > 0) {
			// Drops the trailing ", " after the last entry; an empty list skips this and yields
			// {"controllers":[]}.
			jsonStr = jsonStr.Substring(0, jsonStr.Length - 2);
		}
		jsonStr += "]}";
		return jsonStr;
	}
}
