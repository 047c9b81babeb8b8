/*
 * Moves the object left one unit per second along its local axes.
 */
using UnityEngine;

public class movedown : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {       
        transform.Translate(Vector3.left * 1f * Time.deltaTime);
    }
}
