using UnityEngine;

public class StageConfig : MonoBehaviour {

    public float LeftBoardPos;
    public float RightBoardPos;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
