using UnityEngine;
using UnityEngine.UI;

public class AwesomeMessage : MonoBehaviour
{
    private Text awesomeTxt;
    private Animator animator;
    private string oldTxt;

    // Start is called before the first frame update
    void Start()
    {
        awesomeTxt = GetComponent<Text>();
        animator = GetComponent<Animator>();
        oldTxt = awesomeTxt.text;
    }

    // Update is called once per frame
    void Update()
    {        
        
        // Replays the yellow animation from its first frame each time another script changes the
        // text.
        if(oldTxt != awesomeTxt.text) {
            animator.Play("awesomeTextYellow", 0, 0);
        }
      
        oldTxt = awesomeTxt.text;
    }
}
