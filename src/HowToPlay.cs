/*
 * Button handler that loads the Level1 scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowToPlay : MonoBehaviour
{
    public void ButtonPlay()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
    }
}
