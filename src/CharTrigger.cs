using UnityEngine;

/// <summary>
/// Allow to set the kicktrigger on the good lenght
/// Fetch the YPosition of the hero and modify the YPosition of all kickTriggers with that
/// </summary>
public class CharTrigger : MonoBehaviour {

    /*  PRIVATE ATTRIBUTES  */

    Collider2D groundCollider; // Floor collider on the good wrapper
    Character character; // Hero or enemy sat on the good wrapper

    // Called once before the first frame: fetch the character of the wrapper
    void Start () {
        // Relies on the sibling being named exactly "animator" and on the parent's name being
        // unique for Find.
        GameObject tmpChar = GameObject.Find(this.transform.parent.name + "/animator");
        if (tmpChar) {
            character = tmpChar.GetComponent<Character>();

        }
    }

    // Called on every frame
    void Update () {
        if (!character)
        {
            return;
        }
        // Follows only the animated child's local Y, keeping the trigger at the character's jump
        // height while X and Z stay put.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, character.transform.localPosition.y, this.transform.localPosition.z);
    }
}
