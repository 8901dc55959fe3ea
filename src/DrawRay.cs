/*
 * Each frame draws a 10-unit debug ray forward. Each physics step casts a ray of the same length
 * and triggers BoxEvent with itself on every step the ray hits anything.
 */
using UnityEngine;

public class DrawRay : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        Vector3 dir = transform.TransformDirection(Vector3.forward) * 10;
        Debug.DrawRay(transform.position, dir, Color.green);

    }
    void FixedUpdate()
    {
        Vector3 dir = transform.TransformDirection(Vector3.forward);
        if(Physics.Raycast(transform.position, dir, 10))
        {
            Pool.EventPool.Trigger<DrawRay>("BoxEvent",this) ;
            Debug.Log("Stand In Box!");

        }
        else
        {
            Debug.Log("Nothing");

        }

    }
}
