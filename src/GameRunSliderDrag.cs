using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;

public class GameRunSliderDrag : MonoBehaviour
{
    public Slider sl;

    // Use this for initialization
    void Start()
    {
        sl = gameObject.GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSliderDrag()
    {
        Single<Global>.m_Instance.AudioRate = sl.value;
        Single<Global>.m_Instance.SetActionValue();
    }
}
