/// <summary>
/// Layer masks for the enemies' obstacle rays. Default is the engine's Default layer (0), where
/// the "obstacle" objects sit.
/// </summary>
public enum RayMask
{
    Default = 1 << 0
}
