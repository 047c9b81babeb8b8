/*
 * Quits the application when the Escape key is pressed.
 */
using UnityEngine;

public class exit : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
