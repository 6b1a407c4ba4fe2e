/*
 * Shows the frame rate twice. Update writes the instantaneous 1/Time.deltaTime into the FPS text
 * object, while OnGUI draws a smoothed frame time and rate in the top-left corner.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    float deltaTime = 0.0f;

    // Update is called once per frame
    void Update()
    {
        // Exponential average: each frame moves deltaTime 10% of the way toward the latest frame
        // time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        GameObject.Find("FPS").GetComponent<Text>().text = "FPS: " + Mathf.Round(1.0f / Time.deltaTime);
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Label height and font size are 2% of screen height using integer math, so a height of
        // 1080 gives 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
