/*
 * Runs the menu scene. It shows the saved high score, quits on Escape and loads neighbouring
 * scenes by build index, and points stores a new best score in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startGame : MonoBehaviour
{
    public Text highScore;

    private void Start()
    {
        // Any exception here, such as one from an unassigned highScore text, is swallowed and
        // leaves the label unchanged.
        try
        {
            highScore.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
        }
        catch (System.Exception)
        {
        }
        
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    public void playGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);       
    }
    public void retryGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void backoff()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
    internal void points(int p)
    {
        // Only a strictly higher score is saved, so a tie does not rewrite the stored value. The
        // label is refreshed only when this instance has one.
        if (p > PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", p);
            if (highScore != null)
            {
                highScore.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
            }
        }
    }
}
