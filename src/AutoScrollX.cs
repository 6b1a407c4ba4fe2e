using UnityEngine;

/// <summary>
/// Scrolls the texture of its object horizontally at speed (texture widths per second) while
/// enabled. A positive speed carries the texture to the left, and a TravolatorExternalForce child
/// pushes characters the same way.
/// </summary>
public class AutoScrollX : MonoBehaviour
{
    public float speed;

    Vector2 uvOffset = Vector2.zero;

    void Update()
    {
        uvOffset.x += speed * Time.deltaTime;
        GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", uvOffset);
    }
}
