/*
 * Snaps the position to whole units, truncated toward zero with z set to 0, for rendering, then
 * restores the real position so fractional movement is kept.
 */
using UnityEngine;

public class RenderPixelPerfect : MonoBehaviour
{
    Vector3 realPosition;
    
    void LateUpdate()
    {
        realPosition = transform.position;
        transform.position = new Vector3((int)realPosition.x, (int)realPosition.y, 0);
    }

    void OnRenderObject()
    {
        transform.position = realPosition;
    }
}
