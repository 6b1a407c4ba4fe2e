/*
 * Manages scenes that are loaded additively with their activation held back. AddSceneToLoad starts
 * a paused load. ReplaceScene chooses a tracked scene to switch to, and optionally an old scene to
 * drop. Update then carries out the switch over several frames: if an old scene is named, it first
 * starts unloading it and only releases activation of the new scene once that unload is done;
 * otherwise it releases activation at once. GetLoadingCompletion averages progress over all
 * tracked loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoadScreen : MonoBehaviour
{
	private Dictionary<string, AsyncOperation> scenesLoading;

	private string oldScene;
	private string activatingScene;
	private AsyncOperation unloadOp;

	void Awake()
	{
		scenesLoading = new Dictionary<string, AsyncOperation> ();

		activatingScene = null;
		oldScene = null;
		unloadOp = null;
	}

	public void Start ()
	{
	}

	public void Update ()
	{
		if (activatingScene != null) 
		{
			// Only a scene that reports itself loaded can be made the active scene, so this check
			// repeats each frame until the scene is ready.
			if (activatingScene != SceneManager.GetActiveScene ().name && SceneManager.GetSceneByName (activatingScene).isLoaded) 
			{
				SceneManager.SetActiveScene (SceneManager.GetSceneByName(activatingScene));
				Debug.Log (activatingScene);
			}
			if (unloadOp != null && unloadOp.isDone) 
			{
				scenesLoading [activatingScene].allowSceneActivation = true;
				unloadOp = null;
				oldScene = null;
				activatingScene = null;
			} 
            else if(oldScene == null)
            {
                scenesLoading[activatingScene].allowSceneActivation = true;
                activatingScene = null;
            }
			else if (unloadOp == null) 
			{
				RemoveScene (oldScene); 
			}
		}
	}

	public float GetLoadingCompletion() {
		// When nothing is tracked, loading counts as finished.
		if (scenesLoading.Count == 0) 
			return 1;
		float completion = 0;
		foreach (KeyValuePair<string, AsyncOperation> keyValue in scenesLoading) {
			AsyncOperation op = keyValue.Value;
			// A held load stalls at 0.9 until activation is allowed, so it counts as complete;
			// e.g. one held load at 0.9 and one at 0.3 give (1 + 0.3) / 2 = 0.65.
			if(op.allowSceneActivation || (!op.allowSceneActivation && op.progress < 0.9f))
				completion += op.progress;
			else
				++completion;
		}
		completion /= scenesLoading.Count;
		return completion;
	}

	public void AddSceneToLoad(string sceneName) {
		AsyncOperation op = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		op.allowSceneActivation = false;
		// Dictionary.Add throws if the same scene name is already being tracked.
		scenesLoading.Add (sceneName, op);
	}

	public void ReplaceScene(string sceneName, string oldSceneName = null) {
		// Names never passed to AddSceneToLoad are ignored.
		if (!scenesLoading.ContainsKey (sceneName))
			return;
		
		oldScene = oldSceneName;
		activatingScene = sceneName;
	}

	public void RemoveScene(string sceneName) {
		if (!scenesLoading.ContainsKey (sceneName))
			return;
		scenesLoading.Remove (sceneName);
		unloadOp = SceneManager.UnloadSceneAsync (sceneName);
	}
}
