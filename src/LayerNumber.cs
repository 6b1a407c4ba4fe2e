/// <summary>
/// The layer of a grounded enemy's wrapper ("enemygrounded").
/// </summary>
public enum LayerNumber
{
    Character = 11
}
