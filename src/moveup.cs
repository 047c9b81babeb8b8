/*
 * Moves the object up one unit per second along its local axes.
 */
using UnityEngine;

public class moveup : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {        
        transform.Translate(Vector3.up * 1f * Time.deltaTime);
    }
}
