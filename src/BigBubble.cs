/*
 * Plays the big bubble's exit animation and loads the next built scene, or the credits scene after
 * the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BigBubble : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
    }

    public void BubbleExtit()
    {
        animator.Play("bigBubbleDown1");
    }

    public void nextLevel()
    {
        // With five built scenes, active index 4 loads credits; index 2 loads index 3.
        if (SceneManager.GetActiveScene().buildIndex == (SceneManager.sceneCountInBuildSettings - 1)) { SceneManager.LoadScene("CreditsScene"); }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

    }
}
