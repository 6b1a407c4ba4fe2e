/*
 * Shows a blood overlay while any player has fury active and fades it out once none does.
 * ActivateBloodScreen restores the overlay at full alpha. Update then triggers the fade when fury
 * ends on every player.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BloodScreen : MonoBehaviour
{
    private Image thisImage;
    private float defaultAlpha;
    private Coroutine coroutine;
    private PlayableChar player1;
    private PlayableChar player2;
    private GlobalDataManager globalDataManager;
    
    public bool Activated {
        get {
            return thisImage.enabled;
        }
    }
    
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        thisImage = GetComponent<Image>();
        // The alpha set on the image at scene start is the level that ActivateBloodScreen
        // restores.
        defaultAlpha = thisImage.color.a;
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        if(globalDataManager.currentSaveData.Nb_players == 2) {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
    }
    
    void Update()
    {
        if(!Activated) return;
        if(player1.FuryActivated) return;
        // player2 is looked up only in two-player saves, so it is read only under the same check.
        if(globalDataManager.currentSaveData.Nb_players == 2 && player2.FuryActivated) return;
        // This is called every frame after fury ends. The coroutine guard keeps it to a single
        // fade.
        DesactivateBloodScreen();
    }
    
    public void ActivateBloodScreen() {
        // Reactivating during a fade cancels the fade before alpha is restored.
        if(coroutine != null) {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        Color imageColor = thisImage.color;
        imageColor.a = defaultAlpha;
        thisImage.color = imageColor;
        thisImage.enabled = true;
    }
    
    public void DesactivateBloodScreen() {
        if(coroutine != null) return;
        coroutine = StartCoroutine(fadeOut());
    }
    
    private IEnumerator fadeOut() {
        float speed = 0.05f;
        // Alpha drops by 0.05 every 0.1 s. From 1.0, that takes 20 steps, about 2 seconds, before
        // the image is disabled.
        while(thisImage.color.a > 0f) {
            Color imageColor = thisImage.color;
            imageColor.a -= speed;
            thisImage.color = imageColor;
            yield return new WaitForSeconds(0.1f);
        }
        thisImage.enabled = false;
        coroutine = null;
    }
}
