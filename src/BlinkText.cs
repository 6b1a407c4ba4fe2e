/*
 * Makes a Text blink by toggling its enabled flag every blinkDuration seconds while the blink flag
 * is set. Update starts or stops a single coroutine to follow that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour
{
    public Text txt;
    Coroutine blinkCoroutine;
    public float blinkDuration = 0.5f;
    public bool blink = true;

    void Start()
    {
        // Overwrites any inspector value with this object's own Text.
        txt = GetComponent<Text>();
    }
    void Update()
    {
        if(blink && blinkCoroutine == null) {
            blinkCoroutine = StartCoroutine(BlinkTextUpdate());
        } else if(!blink && blinkCoroutine != null) {
            // Stopping leaves the text in whichever visible state the last toggle set.
            StopCoroutine(blinkCoroutine);
            blinkCoroutine = null;
        }
    }
    
    void OnDisable()
    {
        // Clearing the handle lets Update start a fresh blink when the object is enabled again.
        if(blinkCoroutine != null) {
            StopCoroutine(blinkCoroutine);
            blinkCoroutine = null;
        }
    }
    
    IEnumerator DisableTxt() {
        yield return null;
        txt.enabled = false;
        blinkCoroutine = null;
    }
    
    IEnumerator BlinkTextUpdate() {
        while(true) {
            txt.enabled = !txt.enabled;
            yield return new WaitForSeconds(blinkDuration);
        }
    }
}
