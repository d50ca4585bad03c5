/*
 * Reads the current stage's scene name at startup and loads that scene in the background, fading
 * the camera just before switching to it; with no current stage it logs an error and transitions
 * to the main menu instead.
 */
using System.Collections;
using UnityEngine;

public class GameSceneLoader : MonoBehaviour {
    private bool loadScene;
    [SerializeField]
    private string sceneName;
    private void Start() {
        Stage stage = StageListingData.instance.GetCurrentStage();
        if(stage != null) {
            this.sceneName = stage.sceneName;
            this.StartLoadingGameScene();
        }
        else {
            Debug.LogError("Failed to load selected game scene. Returning to main menu...");
            TransitionManager.instance.TransitionTo("mainmenu");
        }
    }
    public void StartLoadingGameScene() {
        this.StartCoroutine("LoadNewScene");
    }
    private IEnumerator LoadNewScene() {
        yield return new WaitForSeconds(1f);
        AsyncOperation async = Application.LoadLevelAsync(this.sceneName);
        // Holding activation makes the async load pause at 0.9 progress, so the 0.1 s fade and the
        // 0.2 s wait can finish before the scene swaps in.
        async.allowSceneActivation = false;
        while(async.progress < 0.9f) {
            yield return null;
        }
        iTween.CameraFadeTo(1f, 0.1f);
        yield return new WaitForSeconds(0.2f);
        async.allowSceneActivation = true;
        while(!async.isDone) {
            yield return null;
        }
    }
}
