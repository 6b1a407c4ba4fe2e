/*
 * Drives a boss health bar that stays hidden until an assigned boss becomes enabled. It then
 * scales the bar to the boss's remaining life and destroys the whole bar object when the boss dies
 * or is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossLifeBar : MonoBehaviour
{
    private Image lifeBarImg;
    public EnemyStateMachine boss;
    private bool bossWasInit;
    private bool bossWasEnabled;
    private Image[] images;
    private Text[] textes;

    void Start()
    {
        GameObject g = transform.parent.gameObject;
        // All Images and Texts under the parent are collected, including this bar. Start hides
        // them, and the renderer methods toggle them as a group.
        images = g.GetComponentsInChildren<Image>();
        textes = g.GetComponentsInChildren<Text>();
        
        foreach(Image i in images) {
            i.enabled = false;
        }
        foreach(Text t in textes) {
            t.enabled = false;
        }
        
        lifeBarImg = GetComponent<Image>();
    }
    
    void Update()
    {
        // boss is public and may be assigned after Start. Initialisation waits until it is set.
        if(!bossWasInit && boss != null) {
            lifeBarImg = GetComponent<Image>();
            bossWasInit = true;
        }
        // The UI is revealed once, the first time the boss component is enabled.
        if(bossWasInit && !bossWasEnabled && boss.enabled) {
            bossWasEnabled = true;
            foreach(Image i in images) {
                i.enabled = true;
            }
            foreach(Text t in textes) {
                t.enabled = true;
            }
        }
        // After init, a destroyed boss compares equal to null and removes the bar.
        if(bossWasInit && boss == null) {
            GameObject.Destroy(transform.parent.gameObject);
        }
        // The zero checks on Life and the animator's bossMaxLife skip frames where the division
        // would be by zero or the bar would be empty.
        if(bossWasInit && boss != null && boss.enabled && boss.Life != 0 && boss.CharAnimator.GetInteger("bossMaxLife") != 0) {
            float life = Mathf.Max(boss.Life, 0f);
            // Example: Life 150 with bossMaxLife 600 gives an X scale of 0.25. Negative life is
            // clamped to 0, which then destroys the bar.
            lifeBarImg.rectTransform.localScale = new Vector3(life / boss.CharAnimator.GetInteger("bossMaxLife"), 1f, 1f);
            if(life <= 0f) {
                GameObject.Destroy(transform.parent.gameObject);
            }
        }
    }
    
    public void DisableRenderer() {
        foreach(Image i in images) {
            i.enabled = false;
        }
        foreach(Text t in textes) {	
            t.enabled = false;
        }
    }
    
    public void EnableRenderer() {
        foreach(Image i in images) {
            i.enabled = true;
        }
        foreach(Text t in textes) {
            t.enabled = true;
        }
    }
}
