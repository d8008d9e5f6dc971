using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Thin wrapper so UI buttons can load scenes from the inspector.
/// </summary>
public class SceneManagement : MonoBehaviour
{
    // Method to load a scene by name
    public void LoadSceneByName(string sceneName)
    {
        // Load the scene with the given name
        SceneManager.LoadScene(sceneName);
    }

    // Method to load a scene by build index
    public void LoadSceneByIndex(int sceneIndex)
    {
        // The index is the scene's position in the build settings.
        SceneManager.LoadScene(sceneIndex);
    }
}
