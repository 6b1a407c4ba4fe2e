using UnityEngine;

/// <summary>
/// Marks an acid pool of stage 8-3: a child of "acidSurfaces" with a PolygonCollider2D, which
/// CameraStage_8_3 tests against the characters' small ground triggers.
/// </summary>
public class AcidSurface : MonoBehaviour
{
}
