/*
 * At start, plays the Spine "death" animation once on obj's SkeletonAnimation; the sk field is
 * overwritten from obj.
 */
using UnityEngine;
using Spine.Unity;
public class Test : MonoBehaviour
{
    public GameObject obj;
    public SkeletonAnimation sk;
    // Use this for initialization
    void Start()
    {
        sk = obj.GetComponent<SkeletonAnimation>();
        sk.state.SetAnimation(0, "death", false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
