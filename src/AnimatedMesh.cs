using UnityEngine;

/// <summary>
/// Animates the water of stage 3-2 while enabled: its texture drifts slowly.
/// </summary>
public class AnimatedMesh : MonoBehaviour
{
    Vector2 uvAnimationRate = new Vector2(0.05f, 0.02f);
    Vector2 uvOffset = Vector2.zero;

    void Update()
    {
        uvOffset += uvAnimationRate * Time.deltaTime;
        GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", uvOffset);
    }
}
