/*
 * Pushes characters standing on a moving walkway. While a character's ground trigger stays inside,
 * its external force is set leftward to speed times 7.2, using the speed of the parent
 * AutoScrollX. On exit, that same force is subtracted.
 */
using UnityEngine;

public class TravolatorExternalForce : MonoBehaviour
{
    float speed;

    void Start()
    {
        this.speed = this.GetComponentInParent<AutoScrollX>().speed;
    }

    void Update()
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "smallGroundTrigger")
        {
            Character character = other.transform.parent.GetComponentInChildren<Character>();

            // The force is assigned rather than added, so any other external force is replaced on
            // every frame; e.g. a speed of 0.5 gives (-3.6, 0).
            character.ExternalForce = new Vector2(-speed * 7.2f, 0);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "smallGroundTrigger")
        {
            Character character = other.transform.parent.GetComponentInChildren<Character>();

            character.ExternalForce -= new Vector2(-speed * 7.2f, 0);
        }
    }
}
