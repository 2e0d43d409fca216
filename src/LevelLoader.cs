/*
 * A persistent singleton plays a curtain animation around scene loads. GoToScene closes the
 * tooltip, fires Start, waits transitionTime and then loads the scene. The activeSceneChanged
 * handler resets the time scale, fires ContinueTransition to reopen the curtain and clears
 * isTransitioning. BlinkCurtains closes and reopens the curtain without loading anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Chronos;

public class LevelLoader : MonoBehaviour
{
    public Animator transition;
    public float transitionTime = .1f;
    public bool isTransitioning = false;
    public static LevelLoader Instance;

    private void Awake() {
        // A duplicate instance removes only this component, not its GameObject.
        if(Instance && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        DontDestroyOnLoad(Instance);
    }

    // Start is called before the first frame update
    void Start()
    {
        SceneManager.activeSceneChanged += ChangedActiveScene;
    }

    public void GoToScene(string _scene){
        TooltipManager.Instance?.End();
        StartCoroutine(LoadLevel(_scene));
    }

    IEnumerator LoadLevel(string _scene){
        isTransitioning = true;

        // Clears any ContinueTransition trigger still pending, so the curtain does not reopen the
        // moment it starts closing.
        transition.ResetTrigger("ContinueTransition");
        transition.SetTrigger("Start");

        // Real time keeps the wait running even when the time scale is 0.
        yield return new WaitForSecondsRealtime(transitionTime);

        SceneManager.LoadScene(_scene);
    }

    private void ChangedActiveScene(Scene current, Scene next){
        TimeManager.ResetTimeScale();

        transition.SetTrigger("ContinueTransition");
        isTransitioning = false;
    }


    public void BlinkCurtains(float blinkTime){
        StartCoroutine(BlinkCurtainsAux(blinkTime));
    }

    private IEnumerator BlinkCurtainsAux(float blinkTime){
        transition.ResetTrigger("ContinueTransition");
        transition.SetTrigger("Start");
        
        yield return new WaitForSecondsRealtime(blinkTime);
        
        transition.SetTrigger("ContinueTransition");
    }
}
