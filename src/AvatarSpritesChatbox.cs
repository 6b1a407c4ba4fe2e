/*
 * Holds a sprite array for other scripts to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSpritesChatbox :MonoBehaviour
{
    public Sprite[] sprites;
}
