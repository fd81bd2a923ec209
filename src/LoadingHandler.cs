using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene's script: loads the scene that the caller stored in StaticVariables._sSceneToLoad.
/// </summary>
public class LoadingHandler : MonoBehaviour
{
    void Start()
    {
        Debug.Log("---- Loading :::: " + StaticVariables._sSceneToLoad);
        SceneManager.LoadScene(StaticVariables._sSceneToLoad);
    }
}
