/*
 * Spinning hazard: each frame its z rotation comes from a timer built with circleCostTime and the
 * range 0 to -360 for forward or 360 for back, restarted whenever it finishes. A collision with
 * the object named "hero" switches the hero to the dead state and fails the stage.
 */
using Game;
using UnityEngine;

public class Fan : MonoBehaviour
{
    //指示这是一个什么类型的风车
    public enum rotateType
    {
        ForwardRotate,  //正向旋转
        BackRotate  //反向旋转
    }
    public float circleCostTime;
    public rotateType type;  //初始化是正向旋转，此值为0，否则是反向旋转，值为1
    private Vector3 Rotatevec;
    private clTimerBetweenValue rotateInterupt;


    // Use this for initialization
    void Start()
    {
        Rotatevec = new Vector3(0, 0, 0);
        // A negative end angle turns the fan clockwise as seen by the default 2D camera.
        rotateInterupt = new clTimerBetweenValue(circleCostTime, 0, type == rotateType.ForwardRotate ? -360 : 360, false);
    }

    // Update is called once per frame
    void Update()
    {
        Rotatevec.z = rotateInterupt.fRun(Time.deltaTime);
        transform.eulerAngles = Rotatevec;

        if (rotateInterupt.isFinished()) {
            rotateInterupt.reset();
        }
    }

    /// <summary>
    /// 重置参数
    /// </summary>
    public void Reset()
    {
        rotateInterupt.reset();
        transform.eulerAngles = Vector3.zero;
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "hero") {
            //change ugui
            Single<Global>.m_Instance.mGameMain.Hero.ChangeState("dead");

            Single<StageManager>.m_Instance.FailGame();
        }
    }
}
