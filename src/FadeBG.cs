/*
 * Fades a full-screen UI Image out on start and can fade it back in, and ties the fade to the main
 * camera's play phase. The camera stays at phase -1 until the image is fully transparent. Once
 * play has started, a fully opaque image triggers the camera's LoadNextLevel. Each fade coroutine
 * steps alpha by speedFade every waitTime seconds and then snaps it to exactly 0 or 1, which the
 * equality checks in Update depend on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeBG : MonoBehaviour
{ 
    public  float speedFade = 0.02f;
    public  float waitTime  = 0.01f;
    [HideInInspector]
    public  Image image;
    CameraMoves   cameraMoves;

    void Start()
    {
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        image       = GetComponent<Image>();
        StartCoroutine(StartFadeOut());
    }

    void Update()
    {
        if (cameraMoves != null && cameraMoves.playPhase == -1)
        {
            // on ne bouge pas la camera tant que le fond n'est pas invisible
            if (image.color.a == 0)
            {
                cameraMoves.playPhase = 0;
            }
        }

        if (cameraMoves != null && cameraMoves.playPhase > 0)
        {
            if (image.color.a == 1)
            {
                // This runs on every frame in which the image is opaque and playPhase is above 0,
                // so LoadNextLevel can be called several times.
                cameraMoves.LoadNextLevel();
            }
        }
    }

    public IEnumerator StartFadeOut()
    {
        // With the default values, a fade from 1 takes about 50 steps of at least 0.01 s each.
        while (image.color.a > 0)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - speedFade);
            yield return new WaitForSeconds(waitTime);
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
    }

    public IEnumerator StartFadeIn()
    {
        while (image.color.a < 1)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + speedFade);
            yield return new WaitForSeconds(waitTime);
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
    }
}
