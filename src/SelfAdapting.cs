/*
 * At Awake, rescales an orthographic camera so a design of StandWidthPixel by StandHeightPixel
 * keeps its full width on any screen aspect.
 */
using UnityEngine;

public class SelfAdapting : MonoBehaviour
{
    /// <summary>
    /// 立版图适配类型
    /// </summary>
    public enum SuitType
    {
        Horizontal, //水平适配
        Vertical,   //垂直适配
    }
    public SuitType SuitFormat = SuitType.Horizontal;//适配格式

    public float StandWidthPixel;  //标准宽度(单位像素)
    public float StandHeightPixel; //标准高度(单位像素)
    public Camera RenderCamera;      //渲染相机

    void Awake()
    {
        //水平适配
        if (SuitFormat == SuitType.Horizontal)
        {
            //水平适配
            HorizontalSuit();
        }
        //垂直适配
        else
        {
            //垂直适配
            VerticalSuit();
        }
    }
    /// <summary>
    /// 水平适配
    /// </summary>
    void HorizontalSuit()
    {
        float standWHRatio = StandWidthPixel / StandHeightPixel;  //标准宽高比
        float size = standWHRatio * RenderCamera.orthographicSize;  //摄像机等齐大小比例
        // Visible width stays 2 times size times design ratio: with a 1920 by 1080 design, size 5
        // and a 4:3 screen, 1.778 times 5 divided by 1.333 gives about 6.67, so the view grows
        // taller instead of cropping the sides. The starting orthographicSize must be the one
        // authored for the design ratio.
        RenderCamera.orthographicSize = size / RenderCamera.aspect; //水平方向显示相机缩放尺寸
    }
    /// <summary>
    /// 垂直适配  暂时脚本处于垂直方向上显示完整
    /// </summary>
    void VerticalSuit()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
