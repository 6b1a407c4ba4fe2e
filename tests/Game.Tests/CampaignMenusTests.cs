using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Campaign menus: character select, chapter card, pause, controller assignment.
public class CampaignMenusTests : EngineTest
{
    [Fact]
    public void ChapterCardShowsTranslatedNumberAndHeldConfirmFadesToNextScene()
    {
        PlayerPrefs.SetInt("Language", (int)SystemLanguage.German);
        FirstScene.LayOutGlobals();
        AudioSource music = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        music.Play();
        CampaignScene.MainCamera();

        GameObject card = new GameObject("Chapter");
        card.SetActive(false);
        card.AddComponent<Chapter>().nextLevelName = "level3_1";
        Image fade = CampaignScene.Child<Image>(card, "FadeBG");
        fade.color = Color.black;
        fade.gameObject.AddComponent<FadeBG>();
        Text title = CampaignScene.Child<Text>(card, "Title");
        title.gameObject.AddComponent<ChapterTranslation>().chapitreNb = 3;
        card.SetActive(true);

        Run(1f);
        Assert.Equal("Kapitel 3", title.text);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, fade.color.a);

        EngineHost.SetKey(KeyCode.Return, true);
        Run(1f);
        Assert.Equal(1f, fade.color.a);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(1.5f);
        Assert.Equal("level3_1", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }
}

// The objects the campaign menus find, laid out with the game's classes.
static class CampaignScene
{
    public static GameObject MainCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }
}
