/*
 * Shifts a background sprite against the camera's per-frame movement so it scrolls slower than the
 * foreground. It is frozen while paused or during fury.
 */
using UnityEngine;

public class ScrollHorizontal : MonoBehaviour
{
	public float levelSize = 6.95f;

	private SpriteRenderer spriteRenderer;

	private CameraMoves cameraMoves;

	private float ajustBG;

	public void Start()
	{
		this.cameraMoves = Camera.main.GetComponent<CameraMoves>();
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		float num = Camera.main.orthographicSize * Camera.main.aspect * 2f;
		// This is the sprite's width beyond one view divided by levelSize. For example, a view 4
		// wide and a sprite 10 wide give 6 / 6.95, about 0.86, so a camera move of 0.1 shifts the
		// sprite by -0.086.
		this.ajustBG = (this.spriteRenderer.bounds.size.x - num) / this.levelSize;
	}

	public void CameraTranslate(float translation)
	{
	}

	public void LateUpdate()
	{
		if (EnemiesToPlayersLinker.GamePaused)
		{
			return;
		}
		if (PlayableChar.FuryLaunched)
		{
			return;
		}
		base.transform.Translate(-this.cameraMoves.deltaCameraMove * this.ajustBG, 0f, 0f);
	}
}
