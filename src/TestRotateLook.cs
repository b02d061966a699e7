/*
 * Each frame, spins the object about its z axis only, then moves it forward.
 */
using UnityEngine;

public class TestRotateLook : MonoBehaviour
{


    public float speed = 10f;

    

    void Update()
    {
        Vector3 dir = (gameObject.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition)).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(dir, Vector3.forward);
        // Zeroing x and y keeps only a twist about z.
        lookRotation.x = 0;
        lookRotation.y = 0;
        gameObject.transform.rotation = lookRotation;
         // Time.deltaTime makes speed a per-second rate.
         gameObject.transform.Translate(transform.up.normalized * Time.deltaTime * speed, Space.World);
		
    }
}
