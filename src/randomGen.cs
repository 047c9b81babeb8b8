/*
 * Spawns four obstacles every five seconds, one on each side of the play area, and removes old
 * ones that have gone past a bound. Each spawn takes a random position along its side: top at y
 * 5.53, left at x -6.97, right at x 6.21 and bottom at y -1.9. After spawning, one object per tag,
 * obs1 to obs4, is looked up and destroyed if it is beyond that side's far limit.
 */
using UnityEngine;

public class randomGen : MonoBehaviour
{
    public GameObject g1, g2, g3, g4;
    GameObject t1, t2, t3, t4;
    public Vector3 vt, vl, vr, vb;
    Vector3 pos1;
    Vector3 pos2;
    Vector3 pos3;
    Vector3 pos4;
    private void Start()
    {
        // The first call comes after 5 seconds and then every 5 seconds. The method is invoked by
        // its string name, so renaming generateObs stops the spawning.
        InvokeRepeating("generateObs", 5, 5);
        pos1 = new Vector3(100, 100, 100);
        pos2 = new Vector3(100, 100, 100);
        pos3 = new Vector3(100, 100, 100);
        pos4 = new Vector3(100, 100, 100);
    }
    private void Update()
    {
        
    }
    void generateObs()
    {
        float topX = Random.Range(-4.57f, 4.48f);
        float leftY = Random.Range(0.4f, 3.6f);
        float rightY = Random.Range(0.4f, 3.6f);
        float bottomX = Random.Range(-4.57f, 4.48f);

        vt = new Vector3(topX, 5.53f, 0.01f);
        vl = new Vector3(-6.97f, leftY, -0.025f);
        vr = new Vector3(6.21f, rightY, -0.025f);
        vb = new Vector3(bottomX, -1.9f, 0.009f);

        Instantiate(g1, vt, g1.transform.rotation);
        Instantiate(g2, vl, g2.transform.rotation);
        Instantiate(g3, vr, g3.transform.rotation);
        Instantiate(g4, vb, g4.transform.rotation);

        // FindGameObjectWithTag returns a single object, so each pass checks one obstacle per tag,
        // not every obstacle with that tag.
        t1 = GameObject.FindGameObjectWithTag("obs1");
        t2 = GameObject.FindGameObjectWithTag("obs2");
        t3 = GameObject.FindGameObjectWithTag("obs3");
        t4 = GameObject.FindGameObjectWithTag("obs4");
        pos1 = t1.transform.position;
        pos2 = t2.transform.position;
        pos3 = t3.transform.position;
        pos4 = t4.transform.position;

        if (pos1.y < -3)
        {
            Destroy(t1);
        }
        if (pos2.x < -10)
        {
            Destroy(t2);
        }
        if (pos3.x > 10)
        {
            Destroy(t3);
        }
        if (pos4.y > 5.4)
        {
            Destroy(t4);
        }
    }
}
