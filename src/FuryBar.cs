using UnityEngine;
using UnityEngine.UI;

public class FuryBar : MonoBehaviour
{
    // Attributes set in Inspector
    public string playerName;

    // Declared
    Animator playerAnimator;
    public float defaultScaleX = 1f;

    // Use this for initialization
    void Start()
    {
        string playerAnim = playerName + "_wrapper/animator";

        playerAnimator = GameObject.Find(playerAnim).GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        float furyPoints = playerAnimator.GetFloat("furyPoints");
        // Scales the bar by furyPoints out of 200. For example, 100 points with defaultScaleX 1
        // gives a scale of 0.5. Values above 200 stretch the bar past full.
        this.transform.localScale = new Vector3(defaultScaleX * furyPoints / 200, this.transform.localScale.y, this.transform.localScale.z);
    }
}
