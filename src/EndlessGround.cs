/*
 * Carries the isHaveCalculate flag for other code to set; Start and Reset clear it so the position
 * counts as not yet calculated.
 */
using UnityEngine;

public class EndlessGround : MonoBehaviour
{
    //这个属性用来表示是否计算过了地面的位置
    public bool isHaveCalculate;

    // Use this for initialization
    void Start()
    {
        isHaveCalculate = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 将参数恢复原来的值
    /// </summary>
    public void Reset() {
        isHaveCalculate = false;
    }
}
