using UnityEngine;

public class MarathonConfig : MonoBehaviour {

    public float ViewleftBoard;
    public float DisBetweenGround;
    public Vector3 HeroBornPos;

	// Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
