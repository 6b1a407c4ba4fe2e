/*
 * Exposes one public bool, ThisAnimEnded; this class never sets or reads it.
 */
using UnityEngine;

public class AnimEnded : MonoBehaviour {

    //Variables Perso
    public bool ThisAnimEnded;
}
