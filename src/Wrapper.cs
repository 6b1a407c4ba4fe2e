/*
 * Keeps the BoxCollider2D's vertical offset following the child Animator's local y each frame,
 * added to the offset saved at Start, so the collider tracks the animated height.
 */
using UnityEngine;

public class Wrapper : MonoBehaviour
{
    private BoxCollider2D wrapperCollider;
    private Animator childAnimator;
    private Vector2 startOffset;

    void Start()
    {
        wrapperCollider = GetComponent<BoxCollider2D>();
        childAnimator = GetComponentInChildren<Animator>();
        startOffset = wrapperCollider.offset;
    }

    void Update()
    {
        // Update the collider offset to match the child's animation
        wrapperCollider.offset = new Vector2(wrapperCollider.offset.x, startOffset.y + childAnimator.transform.localPosition.y);
    }

}
