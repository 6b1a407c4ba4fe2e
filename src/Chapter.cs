using UnityEngine;

public class Chapter : MonoBehaviour
{
	public string nextLevelName;

    AsyncOperation    operationLoadlevel;
    GlobalDataManager globalDataManager;
    FadeBG            fadeBG;
    bool              fading;
    bool              end;

    SoundManager      soundManager;

    // Use this for initialization
    public virtual void Start()
	{
		if (nextLevelName != string.Empty)
		{
			// Loading starts at once but is held until LoadNextLevel, so the screen stays until
			// input.
			operationLoadlevel = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextLevelName);
			operationLoadlevel.allowSceneActivation = false;
		}

        if (nextLevelName != "cutScene1_1_beginning")
        {
            // on coupe la musique du début, si ce n'est pas le début qui est chargé
            soundManager                         = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            soundManager.musiqueAudioSource.Stop();
        }

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        fadeBG            = GetComponentInChildren<FadeBG>();
        fading            = false;
        end               = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The first key press starts the fade-in. Later presses are ignored.
        if (!fading && KeyWasPressed())
        {
            fading = true;
            StartCoroutine(fadeBG.StartFadeIn());
        }
        else if (!end && fading)
        {
            // Alpha reaches exactly 1 because StartFadeIn clamps it at the end. The level then
            // loads 1.5 s later.
            if (fadeBG.image.color.a == 1)
            {
                end = true;
                Invoke("LoadNextLevel", 1.5f);
            }
        }
    }

    public void LoadNextLevel()
    {
        // Cancelling stops a direct call and the pending Invoke from both running.
        CancelInvoke("LoadNextLevel");
        if (nextLevelName != string.Empty)
        {
            operationLoadlevel.allowSceneActivation = true;
        }
    }

    // Evalue si il y a une touche qui a été préssé ou si une manette est utilisée
    bool KeyWasPressed()
    {
        if (globalDataManager.player1KeyEnterIsPressed() || globalDataManager.player1KeyPunchIsPressed() || globalDataManager.player1KeyKickIsPressed() || globalDataManager.player1KeyPickUpIsPressed())
        {
            return true;
        }
        // Any button on any connected device counts, not only player 1's bindings.
        foreach (var device in InControl.InputManager.Devices)
        {
            if (device.AnyButton.IsPressed)
            {
                return true;
            }
        }
        return false;
    }
}
