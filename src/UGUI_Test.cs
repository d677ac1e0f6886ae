/*
 * When IsDeleteData is set, clears every saved PlayerPrefs key at scene start, giving a
 * fresh-install state.
 */
using UnityEngine;
using UnityEngine.UI;
public class UGUI_Test : MonoBehaviour
{
    public bool IsDeleteData = false;

    // Use this for initialization
    void Start()
    {
        if (IsDeleteData)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
