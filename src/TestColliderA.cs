/*
 * Logs the name of whatever this object's 2D colliders touch, for both solid collisions and
 * trigger overlaps.
 */
using UnityEngine;

public class TestColliderA : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log(col.gameObject.name);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject.name);
    }
}
