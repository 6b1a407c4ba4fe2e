/*
 * Shows the end-of-chapter portrait for one player, picking a sprite from the chosen character
 * model in the current save.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarEndOfChapter : MonoBehaviour
{
    public Sprite[] sprites;
    [HideInInspector] public int indexSprite;
    private GlobalDataManager globalDataManager;
    private Image image;
    public bool isP1Avatar = true;

    // Start is called before the first frame update
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        image = GetComponent<Image>();

        // A non-P1 avatar still uses P1's model in a one-player save. Models 1, 2 and 3 map to
        // sprite indices 0, 2 and 4. Any other model leaves indexSprite unchanged.
        switch(isP1Avatar || globalDataManager.currentSaveData.Nb_players == 1 ? globalDataManager.currentSaveData.P1_model : globalDataManager.currentSaveData.P2_model) {
            case 1:
                indexSprite = 0;
            break;
            case 2:
                indexSprite = 2;
            break;
            case 3:
                indexSprite = 4;
            break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The sprite is reassigned every frame, so a later change to indexSprite shows up at once.
        image.sprite = sprites[indexSprite];
    }
}
