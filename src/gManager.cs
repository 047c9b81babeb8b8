/*
 * Switches the game-over UI on and off. Start hides it, EndGame shows it and hides the pause
 * controls, and reLife restores the playing layout. justOnce lets the b4 button and the respawn
 * text appear only on the first EndGame after a scene load, so a second life is offered at most
 * once per load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class gManager : MonoBehaviour
{
    public Button b1, b2, b3, b4;
    public Text retry,restart,stop,respawn,gameover;
    public bool justOnce;
    private void Start()
    {
        retry.gameObject.SetActive(false);
        restart.gameObject.SetActive(false);
        b1.gameObject.SetActive(false);
        b2.gameObject.SetActive(false);
        b4.gameObject.SetActive(false);
        respawn.gameObject.SetActive(false);
        justOnce = false;
    }
    internal void EndGame()
    {
        Debug.Log("Game Over");
        gameover.gameObject.SetActive(true);
        retry.gameObject.SetActive(true);
        restart.gameObject.SetActive(true);
        b1.gameObject.SetActive(true);
        b2.gameObject.SetActive(true);
        stop.gameObject.SetActive(false);
        b3.gameObject.SetActive(false);
        // justOnce is cleared only in Start, so any later EndGame call leaves b4 and respawn
        // hidden, including the one made when a rewarded video is not ready.
        if (!justOnce)
        {
            b4.gameObject.SetActive(true);
            respawn.gameObject.SetActive(true);
            justOnce = true;
        }
        
    }
    public void retryGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);        
    }
    /// <summary>
    /// backoff and Restart both load the scene one build index back, while retryGame reloads the
    /// current scene, which also gives justOnce a fresh false value.
    /// </summary>
    public void backoff()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex-1);
    }
    public void reLife()
    {
        retry.gameObject.SetActive(false);
        restart.gameObject.SetActive(false);
        b1.gameObject.SetActive(false);
        b2.gameObject.SetActive(false);
        stop.gameObject.SetActive(true);
        b3.gameObject.SetActive(true);
        b4.gameObject.SetActive(false);
        respawn.gameObject.SetActive(false);
        gameover.gameObject.SetActive(false);
    }
}
