/*
 * Moves the object down one unit per second along its local axes.
 */
using UnityEngine;

public class moveDown : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {        
        transform.Translate(Vector3.down * 1f * Time.deltaTime);        
    }
}
