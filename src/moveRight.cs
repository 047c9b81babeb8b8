/*
 * Moves the object right one unit per second along its local axes.
 */
using UnityEngine;

public class moveRight : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        transform.Translate(Vector3.right * 1f * Time.deltaTime);
    }
}
