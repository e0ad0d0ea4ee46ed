using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

// reloads the entire scene
public class ReloadSceneKey : MonoBehaviour
{
    // the key enum from Unity
    public KeyCode Key = KeyCode.R;

    void Update()
    {
        // check if the user pressed "r" on the keyboard
        if (Input.GetKeyDown(Key))
        {
            ReloadScene();
        }
    }

    // reloads the current scene
    private void ReloadScene()
    {
        // Tweens are killed before the reload so none keep running against objects the old scene
        // destroys.
        DOTween.KillAll(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
