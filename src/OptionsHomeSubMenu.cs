/*
 * Lays out the options tabs in one row: video, a separator, audio, a separator, controls. Start
 * caches these as children 0 to 4 of this object, so the child order must match that sequence. On
 * each frame Update places every item 5 units to the right of the previous item's preferred text
 * width, then positions the whole row according to the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsHomeSubMenu : MonoBehaviour
{
    private GameObject video;
    private GameObject tiret1;
    private GameObject audioTitle;
    private GameObject tiret2;
    private GameObject controls;

    /// <summary>
    /// Controls has no cached Text because the width of the last item is never needed.
    /// </summary>
    private Text videoTxt;
    private Text tiret1Txt;
    private Text audioTxt;
    private Text tiret2Txt;

    private GlobalDataManager globalDataManager;

    // Use this for initialization
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        video = transform.GetChild(0).gameObject;
        tiret1 = transform.GetChild(1).gameObject;
        audioTitle = transform.GetChild(2).gameObject;
        tiret2 = transform.GetChild(3).gameObject;
        controls = transform.GetChild(4).gameObject;

        videoTxt = video.GetComponent<Text>();
        tiret1Txt = tiret1.GetComponent<Text>();
        audioTxt = audioTitle.GetComponent<Text>();
        tiret2Txt = tiret2.GetComponent<Text>();

       
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 videoPos = video.GetComponent<RectTransform>().localPosition;

        Vector3 tiret1Pos = tiret1.GetComponent<RectTransform>().localPosition;
        Vector3 audioPos = audioTitle.GetComponent<RectTransform>().localPosition;
        Vector3 tiret2Pos = tiret2.GetComponent<RectTransform>().localPosition;
        Vector3 controlsPos = controls.GetComponent<RectTransform>().localPosition;

        

        // Example: video at x 0 with a preferred width of 80 puts the first separator at 85, and
        // if that separator is 10 wide, audio lands at 100. Only x changes; y and z are kept.
        // Because this runs every frame, the row follows any change in the labels' text.
        tiret1Pos.x = videoPos.x + videoTxt.preferredWidth + 5;
        audioPos.x = tiret1Pos.x + tiret1Txt.preferredWidth + 5;
        tiret2Pos.x = audioPos.x + audioTxt.preferredWidth + 5;
        controlsPos.x = tiret2Pos.x + tiret2Txt.preferredWidth + 5;

        tiret1.GetComponent<RectTransform>().localPosition = tiret1Pos;
        audioTitle.GetComponent<RectTransform>().localPosition = audioPos;
        tiret2.GetComponent<RectTransform>().localPosition = tiret2Pos;
        controls.GetComponent<RectTransform>().localPosition = controlsPos;

        var lang = globalDataManager.langue;

        // German places the row at x 50; every other language places it at -18.9.
        switch (lang) {
            case SystemLanguage.German:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 0);
                break;
            default:
                GetComponent<RectTransform>().anchoredPosition = new Vector2(-18.9f, 0);
                break;
        }

    }
}
