/*
 * Sets a separate head renderer's sprite and local position every LateUpdate, after animation has
 * run. A non-zero forcePosition or forceHead overrides the animated values; otherwise the sprite
 * follows currentHead.
 */
using UnityEngine;

//Script gérant le changement de la tête du robot pour le front commun pendant les attaques


public class HeadSpriteManager : MonoBehaviour {

    public Sprite[] heads;
    public float currentHead;
    SpriteRenderer spriteRenderer;

    public Vector2 airFallHeadPosition;
    public Vector2 groundFallHeadPosition;
    public Vector2 hitHeadPosition;


    public int airFallHeadIndex;
    public int groundFallHeadIndex;
    public int hitHeadIndex;


    [HideInInspector]
    public Vector2 forcePosition;
    [HideInInspector]
    public int forceHead;

	void Start ()
    {
        forcePosition = Vector2.zero;
		spriteRenderer = GetComponent<SpriteRenderer>();
        currentHead = 0;
        forceHead = 0;
	}

    private void LateUpdate()
    {
        // Zero means no override here, so position (0,0) and heads[0] can't be forced. The fixed z
        // of 0.01 keeps the head's depth constant.
        if (forcePosition != Vector2.zero)
        {
            transform.localPosition = new Vector3(forcePosition.x, forcePosition.y, 0.01f);
        }

        if (forceHead != 0)
        {
            spriteRenderer.sprite = heads[forceHead];
        }

        else
        {
            // currentHead is a float truncated toward zero, so 2.7 shows heads[2].
            spriteRenderer.sprite = heads[(int)currentHead];
        }
    }
}
