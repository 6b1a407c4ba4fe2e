/*
 * Holds GameObject references for enemy groups, split into one- to five-star tiers, with no logic
 * of its own. Because the class is a MonoBehaviour with public fields, Unity serializes them, so
 * they can be assigned in the Inspector and read by other scripts through the component.
 */
using UnityEngine;
public class EnemiesModel : MonoBehaviour {
    /// <summary>
    /// The guardians, prisonniers, cuisiniers, brigand and rasta groups each have one array per
    /// star tier, from 1star to 5star.
    /// </summary>
    public GameObject[] guardians1star;
    public GameObject[] guardians2star;
    public GameObject[] guardians3star;
    public GameObject[] guardians4star;
    public GameObject[] guardians5star;
    public GameObject[] prisonniers1star;
    public GameObject[] prisonniers2star;
    public GameObject[] prisonniers3star;
    public GameObject[] prisonniers4star;
    public GameObject[] prisonniers5star;
    /// <summary>
    /// Unlike the arrays, these fields hold a single GameObject, and this mini boss has only a
    /// one-star field.
    /// </summary>
    public GameObject cuisinierMiniBoss1star;
    public GameObject cuisinierWithWeapon1star;
    public GameObject cuisinierWithWeapon2star;
    public GameObject cuisinierWithWeapon3star;
    public GameObject cuisinierWithWeapon4star;
    public GameObject cuisinierWithWeapon5star;
    public GameObject[] cuisiniers1star;
    public GameObject[] cuisiniers2star;
    public GameObject[] cuisiniers3star;
    public GameObject[] cuisiniers4star;
    public GameObject[] cuisiniers5star;
    public GameObject[] brigand1star;
    public GameObject[] brigand2star;
    public GameObject[] brigand3star;
    public GameObject[] brigand4star;
    public GameObject[] brigand5star;
    /// <summary>
    /// Like cuisinierWithWeapon, rastaWithWeapon has one single-object field per tier.
    /// </summary>
    public GameObject rastaWithWeapon1star;
    public GameObject rastaWithWeapon2star;
    public GameObject rastaWithWeapon3star;
    public GameObject rastaWithWeapon4star;
    public GameObject rastaWithWeapon5star;
    public GameObject[] rasta1star;
    public GameObject[] rasta2star;
    public GameObject[] rasta3star;
    public GameObject[] rasta4star;
    public GameObject[] rasta5star;
}
