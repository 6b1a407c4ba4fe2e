/*
 * Holds one device record for JSON export; setting ActionSet also stores its Save() string in
 * actionSetStr, or an empty string for null.
 */
using InControl;

public class Controller {

	public string deviceName;
	public int attachedPlayer;
	public string actionSetStr;
	public double savedTimestamp;

	private BeatemUpActionSet actionSet;
	public BeatemUpActionSet ActionSet {
		get { return this.actionSet;}
		set {
			this.actionSet = value;
			if (this.actionSet != null) {
				this.actionSetStr = this.actionSet.Save ();
			} else {
				this.actionSetStr = string.Empty;
			}
		}
	}
}
