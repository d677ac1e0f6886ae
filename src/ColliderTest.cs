/*
 * Lets a tester slide pic1 right with D and pic2 left with J, bringing their colliders together by
 * hand.
 */
using UnityEngine;

public class ColliderTest : MonoBehaviour
{
    public GameObject pic1;
    public GameObject pic2;
        public float speed = 1f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.D))
        {
            // Scaling by Time.deltaTime makes speed a rate in world units per second.
            pic1.transform.Translate(Vector3.right * Time.deltaTime * speed, Space.World);
        }
        if (Input.GetKey(KeyCode.J))
        {
            pic2.transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
        }
    }
}
