/*
 * Keeps this object across scene loads, and destroys it when more than one object tagged Music
 * exists.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager musicManager { get; private set; }
   
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
