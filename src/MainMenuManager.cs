/*
 * Drives the main menu. Level buttons load Level1 to Level5 by name, New Game loads HowToPlay, and
 * Exit quits. The other buttons swap panels within the scene: each one opens a panel while hiding
 * the main panel and the credits button. A matching return method reverses those same three
 * SetActive calls. Scene names must match scenes in the build settings, or LoadScene cannot find
 * them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject _mainPanel;
    [SerializeField] private GameObject _panelLevels;
    [SerializeField] private GameObject _creditsLevels;
    [SerializeField] private GameObject _howToPlayManager;
    [SerializeField] private GameObject _creditsButton;

    public void ButtonPlayLevel1()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
    }

    public void ButtonPlayLevel2()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level2");
    }

    public void ButtonPlayLevel3()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level3");
    }

    public void ButtonPlayLevel4()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level4");
    }

    public void ButtonPlayLevel5()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level5");
    }

    public void ButtonNewGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("HowToPlay");
    }

    /// <summary>
    /// Each open method pairs with exactly one return method, and that return method hides only the
    /// panel it opened.
    /// </summary>
    public void ButtonSelectLevel()
    {
        _panelLevels.SetActive(true);
        _mainPanel.SetActive(false);
        _creditsButton.SetActive(false);
    }

    public void ButtonReturnFromLevelSelector()
    {
        _panelLevels.SetActive(false);
        _mainPanel.SetActive(true);
        _creditsButton.SetActive(true);
    }

    public void ButtonHowToPlay()
    {
        _howToPlayManager.SetActive(true);
        _mainPanel.SetActive(false);
        _creditsButton.SetActive(false);
    }

    public void ButtonReturnFromHowTo()
    {
        _howToPlayManager.SetActive(false);
        _mainPanel.SetActive(true);
        _creditsButton.SetActive(true);
    }

    public void ButtonCredits()
    {
        _creditsLevels.SetActive(true);
        _mainPanel.SetActive(false);
        _creditsButton.SetActive(false);
    }

    public void ButtonReturnCredits()
    {
        _creditsLevels.SetActive(false);
        _mainPanel.SetActive(true);
        _creditsButton.SetActive(true);
    }

    public void ButtonExit()
    {
        // Application.Quit does nothing while running inside the Unity editor.
        Application.Quit();
    }
}
