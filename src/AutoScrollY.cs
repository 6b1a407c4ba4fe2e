using UnityEngine;

/// <summary>
/// Scrolls the texture of its object vertically at speed (texture heights per second) while
/// enabled. A positive speed carries the texture down, as a wall passing a climbing elevator.
/// </summary>
public class AutoScrollY : MonoBehaviour
{
    public float speed;

    Vector2 uvOffset = Vector2.zero;

    void Update()
    {
        uvOffset.y += speed * Time.deltaTime;
        GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", uvOffset);
    }
}
