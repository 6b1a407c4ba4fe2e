/*
 * Gives four background layers parallax against the ground. Start measures each layer's width
 * against the ground and sets the global camera limits. Update then shifts every layer by its
 * ratio times the camera speed each frame.
 */
using UnityEngine;

public class DemoParallax : MonoBehaviour
{
	private SpriteRenderer ex_bg1;

	private SpriteRenderer ex_bg2;

	private SpriteRenderer ex_bg3;

	private SpriteRenderer ex_bg4;

	private SpriteRenderer ex_ground;

	private CameraMoves cameraMoves;

	private float ajustBG1;
	
	private float ajustBG2;
	
	private float ajustBG3;
	
	private float ajustBG4;

	public void Start()
	{
		this.cameraMoves = Camera.main.GetComponent<CameraMoves>();
		this.ex_bg1 = GameObject.Find("ex_bg1").GetComponent<SpriteRenderer>();
		this.ex_bg2 = GameObject.Find("ex_bg2").GetComponent<SpriteRenderer>();
		this.ex_bg3 = GameObject.Find("ex_bg3").GetComponent<SpriteRenderer>();
		this.ex_bg4 = GameObject.Find("ex_bg4").GetComponent<SpriteRenderer>();
		this.ex_ground = GameObject.Find("ex_ground").GetComponent<SpriteRenderer>();
		// orthographicSize times aspect is half the view width, so this is 1.1 view widths.
		float num = Camera.main.orthographicSize * Camera.main.aspect * 2.2f;
		// This is the layer's width beyond num divided by the ground's width beyond num. For
		// example, with num 11, a layer 21 wide and ground 51 wide: (21-11)/(51-11) = 0.25, so the
		// layer moves at a quarter of the camera speed.
		this.ajustBG1 = (this.ex_bg1.bounds.size.x - num) / (this.ex_ground.bounds.size.x - num);
		this.ajustBG2 = (this.ex_bg2.bounds.size.x - num) / (this.ex_ground.bounds.size.x - num);
		this.ajustBG3 = (this.ex_bg3.bounds.size.x - num) / (this.ex_ground.bounds.size.x - num);
		this.ajustBG4 = (this.ex_bg4.bounds.size.x - num) / (this.ex_ground.bounds.size.x - num);
		// The left limit is the camera's start position, the right limit is 40 and going back is
		// allowed.
		Lib.Config.limitCameraLeft = Camera.main.transform.position.x;
		Lib.Config.limitCameraRight = 40f;
		Lib.Config.allowGoingBack = true;
	}

	public void Update()
	{
		this.ex_bg1.transform.Translate(Time.deltaTime * this.ajustBG1 * this.cameraMoves.CameraSpeed, 0f, 0f);
		this.ex_bg2.transform.Translate(Time.deltaTime * this.ajustBG2 * this.cameraMoves.CameraSpeed, 0f, 0f);
		this.ex_bg3.transform.Translate(Time.deltaTime * this.ajustBG3 * this.cameraMoves.CameraSpeed, 0f, 0f);
		this.ex_bg4.transform.Translate(Time.deltaTime * this.ajustBG4 * this.cameraMoves.CameraSpeed, 0f, 0f);
	}
}
