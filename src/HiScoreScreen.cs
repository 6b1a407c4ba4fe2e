using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the hi score browser with player 1's keys. Up or down toggles between the hi score frame
/// and the back button. On the frame, left and right step through pages 0 to 7, and each step moves
/// a target x by 260 units. While busy, Update ignores input and slides the strip toward that
/// target at 500 units per second, then snaps to it. The back button returns to "home" on any
/// action key.
/// </summary>
public class HiScoreScreen : MonoBehaviour {
    public GameObject cadreHiScoreGO;
    public GameObject cadreBtnGO;
    public GameObject leftArrowGO;
    public GameObject rightArrowGO;
    public GameObject hiScoresGO;

    /// <summary>
    /// Current page, kept between 0 and 7; the arrows hide at either end.
    /// </summary>
    private int cameraPos;
    /// <summary>
    /// 0 selects the hi score frame, 1 the back button.
    /// </summary>
    private int arrowPos;

    private GlobalDataManager globalDataManager;
    private SoundManager soundManager;


    /// <summary>
    /// True while the strip is sliding; Update then only animates and reads no input.
    /// </summary>
    private bool busy = false;
    private float targetX;
    private bool scrollLeft = false;

	// Use this for initialization
	void Start () {
        this.busy = false;
        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        this.cameraPos = 0;
        this.arrowPos = 0;
        this.scrollLeft = false;

        this.cadreBtnGO.SetActive(false);
        this.leftArrowGO.SetActive(false);

        // Targets are built from the strip's starting x, so page n sits at that x minus 260 times
        // n.
        this.targetX = hiScoresGO.GetComponent<RectTransform>().localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
        if (!this.busy)
        {
            UpdateArrowPos();

            switch (this.arrowPos)
            {
                case 0:
                    UpdateHiScores();
                    break;
                case 1:
                    UpdateBackBtn();
                    break;
            }
        }

        else
        {
            // Each frame moves about 500 times deltaTime toward the target; at 60 fps that is
            // about 8.3 units, so one 260-unit step takes about 32 frames. Once the target is
            // reached or passed, the code below snaps x exactly and ends the slide.
            if (scrollLeft && this.targetX < hiScoresGO.GetComponent<RectTransform>().localPosition.x)
            {
                hiScoresGO.GetComponent<RectTransform>().Translate(new Vector3(-Time.deltaTime * 500, 0, 0));
                return;
            }

            if (!scrollLeft && this.targetX > hiScoresGO.GetComponent<RectTransform>().localPosition.x )
            {
                hiScoresGO.GetComponent<RectTransform>().Translate(new Vector3(Time.deltaTime * 500, 0, 0));
                return;
            }
            hiScoresGO.GetComponent<RectTransform>().localPosition = new Vector3(targetX, hiScoresGO.GetComponent<RectTransform>().localPosition.y, hiScoresGO.GetComponent<RectTransform>().localPosition.z);
            this.busy = false;
        }
	}

    private void UpdateArrowPos()
    {
        if (this.globalDataManager.player1KeyDownIsPressed() || this.globalDataManager.player1KeyUpIsPressed())
        {
            this.globalDataManager.lockKeyPress(0.25f);
            this.soundManager.PlayMenuSelect();
            // With only two positions, up and down both toggle between them.
            this.arrowPos = this.arrowPos == 0 ? 1 : 0;

            if (this.arrowPos == 0)
            {
                this.cadreHiScoreGO.SetActive(true);
                this.cadreBtnGO.SetActive(false);
            }

            else
            {
                this.cadreHiScoreGO.SetActive(false);
                this.cadreBtnGO.SetActive(true);
            }
        }
    }

    private void UpdateHiScores()
    {
        if (this.globalDataManager.player1KeyLeftIsPressed() && this.cameraPos > 0)
        {
            this.globalDataManager.lockKeyPress(0.25f);
            this.soundManager.PlayMenuSelect();
            // Going left lowers the page and shifts the content right to show the previous page.
            this.cameraPos--;
            this.ScrollRight();

            if (this.cameraPos == 0)
            {
                this.leftArrowGO.SetActive(false);
            }

            this.rightArrowGO.SetActive(true);
        }

        else if (this.globalDataManager.player1KeyRightIsPressed() && this.cameraPos < 7)
        {
            this.globalDataManager.lockKeyPress(0.25f);
            this.soundManager.PlayMenuSelect();
            this.ScrollLeft();
            this.cameraPos++;

            if (this.cameraPos == 7)
            {
                this.rightArrowGO.SetActive(false);
            }

            this.leftArrowGO.SetActive(true);
        }
    }

    private void ScrollLeft()
    {
        // Moving the content left brings the next page into view.
        this.targetX -= 260f;
        this.scrollLeft = true;
        this.busy = true;
    }

    private void ScrollRight()
    {
        this.targetX += 260f;
        this.scrollLeft = false;
        this.busy = true;
    }

    private void UpdateBackBtn()
    {
        // Any of these action keys confirms the back button.
        if (this.globalDataManager.player1KeyEnterWasPressed() ||
            this.globalDataManager.player1KeyPunchWasPressed() ||
            this.globalDataManager.player1KeyKickWasPressed() ||
            this.globalDataManager.player1KeyJumpWasPressed() ||
            this.globalDataManager.player1KeyPickUpWasPressed())
        {
            this.globalDataManager.lockKeyPress(0.25f);
            this.soundManager.PlayMenuBack();
            SceneManager.LoadScene("home");
        }
    }
}
