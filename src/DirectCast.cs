/*
 * Each frame draws a 10-unit green debug ray along the object's forward axis. Each physics step
 * casts a ray of unlimited length the same way, logs the hit collider's name and layer, and
 * triggers BoxEvent on Pool.EventPool with itself when that layer is 9.
 */
using UnityEngine;

public class DirectCast : MonoBehaviour
{
    RaycastHit raycastHit;
    // Update is called once per frame
    void Update()
    {

        Vector3 dir = transform.TransformDirection(Vector3.forward) * 10;
        Debug.DrawRay(transform.position, dir, Color.green);


    }
    void FixedUpdate()
    {
        Vector3 dir = transform.TransformDirection(Vector3.forward);
        if (Physics.Raycast(transform.position, dir,out raycastHit))
        {
            print(raycastHit.collider.name);
            print(raycastHit.collider.gameObject.layer);
            if (raycastHit.collider.gameObject.layer == 9)
            {
                Debug.Log("SOMETHING");
                Pool.EventPool.Trigger<DirectCast>("BoxEvent", this);
            }
        }
        else
        {
            Debug.Log("Nothing");
        }
    }
}
