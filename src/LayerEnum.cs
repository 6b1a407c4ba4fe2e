/// <summary>
/// The layers a player's wrapper moves between: 9 in the air, 10 on a table, 12 on the ground.
/// </summary>
public enum LayerEnum
{
    layer9 = 9,
    layer10 = 10,
    layer12 = 12
}
