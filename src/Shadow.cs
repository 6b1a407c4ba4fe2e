/*
 * Draws a character's shadow by copying the animator object's sprite each frame, turning it to
 * face the same way and squashing it flat. Update resets the shadow's height and fades it as the
 * character rises. LateUpdate then copies the sprite and, for a ground-fall sprite or a dying
 * character, raises the shadow a little and flattens it less.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	private SpriteRenderer shadowSpriteRenderer;
	private SpriteRenderer parentSpriteRenderer;

	private Animator parentAnimator;

	private GameObject wrapper;

	private float startY;

	private Character character;

	void Start()
	{
		shadowSpriteRenderer = GetComponent<SpriteRenderer>();
		wrapper = transform.parent.gameObject;
		// Found by path: the child named animator under an object with the same name as this
		// shadow's parent.
		parentSpriteRenderer = GameObject.Find(wrapper.name + "/animator").GetComponent<SpriteRenderer>();

		startY = transform.localPosition.y;

		parentAnimator = parentSpriteRenderer.GetComponent<Animator>();
		character = transform.parent.GetComponentInChildren<Character>();
	}

	void Update()
	{
		if (!parentAnimator) return;

		transform.localPosition = new Vector3(transform.localPosition.x, startY, transform.localPosition.z);

		if (parentAnimator.GetInteger("jumpPhase") != 0)
		{
			Color color = shadowSpriteRenderer.color;
			// At a hauteur of 0.3 the alpha is 0.21, so the shadow fades with height.
			color.a = 0.51f - parentAnimator.GetFloat("hauteur");
			shadowSpriteRenderer.color = color;
		}
		else
		{
			Color color = shadowSpriteRenderer.color;
			color.a = 0.51f;
			shadowSpriteRenderer.color = color;
		}
	}

	void LateUpdate()
	{
		if (!parentAnimator) return;

		shadowSpriteRenderer.sprite = parentSpriteRenderer.sprite;

		if ((parentSpriteRenderer.transform.localScale.x < 0 && shadowSpriteRenderer.transform.localScale.x > 0) ||
			(parentSpriteRenderer.transform.localScale.x > 0 && shadowSpriteRenderer.transform.localScale.x < 0))
		{
			shadowSpriteRenderer.transform.localScale = new Vector3(-shadowSpriteRenderer.transform.localScale.x, shadowSpriteRenderer.transform.localScale.y, shadowSpriteRenderer.transform.localScale.z);
		}

		if (character.updatedSprite == character.groundFall || character.IsDying)
		{
			// The 0.12 offset does not build up, because Update resets the height to startY every
			// frame.
			transform.localPosition = new Vector3(transform.localPosition.x, startY + 0.12f, transform.localPosition.z);
			transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x), 0.7f, 1f);
		}
		else
		{
			transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x), 0.1f, 1f);
		}
	}
}
