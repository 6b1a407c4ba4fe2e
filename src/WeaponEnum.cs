/// <summary>
/// Values of WeaponCarried: 0 means the character carries no weapon.
/// </summary>
public enum WeaponEnum
{
    noWeapon = 0
}
