/*
 * Lets a parameterless call load sceneTarget through the shared LevelLoader.
 */
using UnityEngine;

public class LoadSceneOnTrigger : MonoBehaviour
{
    [SerializeField] public string sceneTarget;

    public void GoToScene(){
        LevelLoader.Instance.GoToScene(sceneTarget);
    }
}
