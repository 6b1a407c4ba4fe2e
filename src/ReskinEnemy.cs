using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Replaces each sprite the renderer shows with the sprite of the same frame from another sprite
/// sheet loaded from Resources. This is done in LateUpdate, after the Animator has chosen its frame
/// for the current frame, so the swapped sprite is the one drawn.
/// </summary>
public class ReskinEnemy : MonoBehaviour
{
    public string path;
    public string originalSpriteSheetName;
    public string newSpriteSheetName;

    private Sprite[] newSprites;
    private SpriteRenderer spriteRenderer;
    private Sprite newSprite;

    void Start()
    {
        // The sheet is loaded once, from the Resources folder under path + newSpriteSheetName.
        newSprites = Resources.LoadAll<Sprite>(path + newSpriteSheetName);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {

    }

    private void LateUpdate()
    {
        if(spriteRenderer.sprite != null)
        {
            string newSpriteName = GetNewSpriteName(spriteRenderer.sprite.name);
            // Array.Find returns null when no loaded sprite has that name, and that null is then
            // assigned.
            newSprite = Array.Find(newSprites, item => item.name == newSpriteName);
            spriteRenderer.sprite = newSprite;
        }

    }

    private string GetNewSpriteName(string spriteName)
    {
        int index = spriteName.IndexOf(originalSpriteSheetName);
        // Example: original sheet "enemyA", new sheet "enemyB" and sprite "enemyA_12" give "_12"
        // and then "enemyB_12"; a name without the original sheet name is only prefixed.
        spriteName = (index < 0) ? spriteName : spriteName.Remove(index, originalSpriteSheetName.Length);
        spriteName = newSpriteSheetName + spriteName;
        return spriteName;
    }
}
