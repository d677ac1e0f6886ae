/*
 * Time-driven interpolators. Each one is advanced by passing the seconds since the last call.
 * There is a linear float or Vector3 tween with optional ping-pong looping, a cubic Bézier path, a
 * falling height with optional bounces, and a digit roller that lands on a chosen digit. Each
 * class keeps its own elapsed time or height and speed, plus a finished flag. Once finished, run
 * calls return a fixed value until reset() clears the progress but keeps the parameters. The run
 * methods do not set the started flags; callers set them, as UGUI_Clear does with
 * clTimerBetweenValue.mbIsStarted before it polls fRun.
 */
using UnityEngine;


/// <summary>
/// 时间差值
/// </summary>
public class clTimerBetweenValue
{
    /// <summary>
    /// The run methods never read meType. A timer built with float values is driven with fRun or
    /// fRunReverse, and one built with vectors with vRun or vRunReverse; the pair of values the
    /// constructor did not set stays at its defaults.
    /// </summary>
    public enum TE_TBV_TYPE
    {
        eFloat = 0,
        eVector
    }
    TE_TBV_TYPE meType;
    /// <summary>
    /// Elapsed time within the current leg. After any run call it lies between 0 and mfAllTime,
    /// because a looping timer wraps it and a non-looping one clamps it. All four run methods share
    /// it, so mixing them on one instance mixes their progress.
    /// </summary>
    public float mfCurTime;
    float mfAllTime;
    public float mfBeginValue;
    public float mfEndValue;
    public Vector3 mvBeginValue;
    public Vector3 mvEndValue;
    public bool mbIsFinished = false;
    public bool mbIsStarted = false;
    /// <summary>
    /// Incremented only on the call that finishes a non-looping timer. Later calls return early, so
    /// the count stays at 0 or 1 between resets.
    /// </summary>
    public int miFinished = 0;
    public bool mbIsLoop = false;
    /// <summary>
    /// Flips on every wrap of a looping timer, which turns the loop into a ping-pong between the
    /// two values. A non-looping timer keeps it true.
    /// </summary>
    public bool mbIsForward = true;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_fAllTime">总时间</param>
    /// <param name="_fBeginValue">初始值</param>
    /// <param name="_fEndValue">结束值</param>
    public clTimerBetweenValue(float _fAllTime, float _fBeginValue, float _fEndValue, bool _bLoop = false)
    {
        meType = TE_TBV_TYPE.eFloat;
        mfCurTime = 0;
        mfAllTime = _fAllTime;
        mfBeginValue = _fBeginValue;
        mfEndValue = _fEndValue;
        mbIsFinished = false;
        mbIsStarted = false;
        mbIsLoop = _bLoop;
        mbIsForward = true;
    }

    public clTimerBetweenValue(float _fAllTime, Vector3 _vBeginValue, Vector3 _vEndValue, bool _bLoop = false)
    {
        meType = TE_TBV_TYPE.eVector;
        mfCurTime = 0;
        mfAllTime = _fAllTime;
        mvBeginValue = _vBeginValue;
        mvEndValue = _vEndValue;
        mbIsFinished = false;
        mbIsStarted = false;
        mbIsLoop = _bLoop;
        mbIsForward = true;
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void reset()
    {
        // Only the progress is cleared. The values, the duration and the loop flag are kept, so
        // the same timer can be replayed from its start.
        mfCurTime = 0;
        mbIsFinished = false;
        mbIsStarted = false;
        miFinished = 0;
        mbIsForward = true;
    }
    /// <summary>
    /// 数值插值函数
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>差值返回值</returns>
    public float fRun(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mfEndValue;
        //差值
        mfCurTime += _fSecTime;
        // Looping example with a total of 2 s and values 0 to 10: a time of 2.5 wraps to 0.5 and
        // turns the direction backward, giving a rate of 0.75 and a result of 7.5. A jump to 4.5
        // wraps twice, the direction ends forward again, and the result is 2.5.
        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                        break;
                }
            }
            else
            {
                // Clamping makes the rate exactly 1, so this finishing call already returns
                // mfEndValue, the same value later calls return through the early exit.
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        // Example for a non-looping timer from 0 to 10 over 2 s: after 0.5 s the rate is 0.25 and
        // the result is 2.5.
        float tfRate = mfCurTime / mfAllTime;
        if (!mbIsForward)
            tfRate = 1.0f - tfRate;
        float retValue = mfBeginValue + (mfEndValue - mfBeginValue) * tfRate;
        return retValue;
    }
    /// <summary>
    /// 数值插值函数(反向)
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>差值返回值</returns>
    public float fRunReverse(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mfBeginValue;
        //差值
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                        break;
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        float tfRate = mfCurTime / mfAllTime;
        // Inverting the rate walks from mfEndValue back toward mfBeginValue. For 0 to 10 over 2 s,
        // 0.5 s in gives a rate of 0.75 and a result of 7.5. On the finishing call the rate
        // becomes 0, which matches the mfBeginValue returned afterwards.
        tfRate = 1.0f - tfRate;
        if (!mbIsForward)
            tfRate = 1.0f - tfRate;
        float retValue = mfBeginValue + (mfEndValue - mfBeginValue) * tfRate;
        return retValue;
    }
    /// <summary>
    /// 向量差值
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>返回差值向量</returns>
    public Vector3 vRun(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mvEndValue;
        //差值
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                        break;
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        // Same stepping as fRun, blended per component. Halfway from (0,0,0) to (4,0,2) gives
        // (2,0,1).
        float tfRate = mfCurTime / mfAllTime;
        if (!mbIsForward)
            tfRate = 1.0f - tfRate;
        Vector3 retValue = mvBeginValue + (mvEndValue - mvBeginValue) * tfRate;
        return retValue;
    }
    /// <summary>
    /// 向量差值(反向)
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>返回差值向量</returns>
    public Vector3 vRunReverse(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mvBeginValue;
        //差值
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                        break;
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        float tfRate = mfCurTime / mfAllTime;
        // Reversed as in fRunReverse, so the vector starts at mvEndValue and finishes on
        // mvBeginValue.
        tfRate = 1.0f - tfRate;
        if (!mbIsForward)
            tfRate = 1.0f - tfRate;
        Vector3 retValue = mvBeginValue + (mvEndValue - mvBeginValue) * tfRate;
        return retValue;
    }
    /// <summary>
    /// 判断差值是否完成
    /// </summary>
    /// <returns>true:完成 false:未完成</returns>
    public bool isFinished()
    {
        return mbIsFinished;
    }
    /// <summary>
    /// 判断差值是否开始
    /// </summary>
    /// <returns>true:开始 false:未开始</returns>
    public bool isHaveStart()
    {
        // No method of this class sets the flag to true; a caller sets mbIsStarted directly.
        return mbIsStarted;
    }

    /// <summary>
    /// 获取比率
    /// </summary>
    public float getRate()
    {
        if (mbIsFinished)
            return 1.0f;
        // Fraction of the current leg only, with 1 once finished. For a looping timer it ignores
        // the direction, so it rises from 0 to 1 on every leg.
        float tfRate = mfCurTime / mfAllTime;
        if (tfRate > 1.0f)
            tfRate = 1.0f;
        return tfRate;
    }

};


/// <summary>
/// 贝塞尔曲线
/// </summary>
public class clTimerBezierCurve
{
    public Vector3 mvBeginPoint;		//起始点
    public Vector3 mvPathPoint1;		//路径点1
    public Vector3 mvPathPoint2;		//路径点2
    public Vector3 mvEndPoint;		//终点
    float mfCurTime;                    //当前时间
    float mfAllTime;                    //总时间
    public bool mbIsStarted = false;                  //是否有开始过插值
    public bool mbIsFinished = false;                 //是否结束插值
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_fTime">总时间</param>
    /// <param name="_vBeginPoint">曲线起点</param>
    /// <param name="_vPathPoint1">曲线路径点1</param>
    /// <param name="_vPathPoint2">曲线路径点2</param>
    /// <param name="_vEndPoint">曲线终点</param>
    public clTimerBezierCurve(float _fTime, Vector3 _vBeginPoint, Vector3 _vPathPoint1, Vector3 _vPathPoint2, Vector3 _vEndPoint)
    {
        mvBeginPoint = _vBeginPoint;
        mvPathPoint1 = _vPathPoint1;
        mvPathPoint2 = _vPathPoint2;
        mvEndPoint = _vEndPoint;
        mbIsStarted = false;
        mbIsFinished = false;
        mfCurTime = 0.0f;
        mfAllTime = _fTime;
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void reset()
    {
        mbIsStarted = false;
        mbIsFinished = false;
        mfCurTime = 0;
    }
    /// <summary>
    /// 数值插值函数
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>插值返回值</returns>
    public Vector3 run(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mvEndPoint;
        //差值
        mfCurTime += _fSecTime;
        // The last step returns mvEndPoint directly, which is the curve's value at t = 1 anyway.
        // Later calls return it through the early exit.
        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return mvEndPoint;
        }

        float tfRate = mfCurTime / mfAllTime;
        float nfReRate = 1.0f - tfRate;

        // Cubic Bernstein weights that sum to 1. At t = 0.5 they are 0.125, 0.375, 0.375 and
        // 0.125. The curve passes through the begin and end points and is only pulled toward the
        // two path points.
        Vector3 retValue = Mathf.Pow(nfReRate, 3) * mvBeginPoint +
            3.0f * Mathf.Pow(nfReRate, 2) * tfRate * mvPathPoint1 +
            3.0f * Mathf.Pow(tfRate, 2) * nfReRate * mvPathPoint2 +
            Mathf.Pow(tfRate, 3) * mvEndPoint;

        return retValue;
    }


    /// <summary>
    /// 数值插值函数(反向)
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>插值返回值</returns>
    public Vector3 runReverse(float _fSecTime)
    {
        //是否已经结束
        if (mbIsFinished)
            return mvBeginPoint;
        //差值
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return mvBeginPoint;
        }

        float tfRate = mfCurTime / mfAllTime;
        float nfReRate = 1.0f - tfRate;

        // The weights are swapped so the curve is traced from mvEndPoint back to mvBeginPoint. At
        // t = 0.25 the begin point weighs 0.015625 and the end point 0.421875.
        Vector3 retValue = Mathf.Pow(tfRate, 3) * mvBeginPoint +
            3.0f * Mathf.Pow(tfRate, 2) * nfReRate * mvPathPoint1 +
            3.0f * Mathf.Pow(nfReRate, 2) * tfRate * mvPathPoint2 +
            Mathf.Pow(nfReRate, 3) * mvEndPoint;

        return retValue;
    }

    /// <summary>
    /// 判断是否插值完成
    /// </summary>
    /// <returns>true:插值完成 false:未完成</returns>
    public bool isFinished()
    {
        return mbIsFinished;
    }
    /// <summary>
    /// 判断差值是否开始
    /// </summary>
    /// <returns>true:开始 false:未开始</returns>
    public bool isStarted()
    {
        return mbIsStarted;
    }

    /// <summary>
    /// 获取比率
    /// </summary>
    public float GetRate()
    {
        if (mbIsFinished)
            return 1.0f;
        // Fraction of the elapsed time, which is already clamped by run and runReverse, or 1 once
        // finished.
        float tfRate = mfCurTime / mfAllTime;
        if (tfRate > 1.0f)
            tfRate = 1.0f;
        return tfRate;
    }
};


/// <summary>
/// 重力插值
/// </summary>
public class clTimerGravity
{

    /// <summary>
    /// 插值类型
    /// </summary>
    public enum TE_TYPE
    {
        eNoneBounce = 0,//无反弹
        eBounceWithoutWaste,//没有质量损失的反弹
        eBounceWithFixedWaste,//有固定的质量损失的反弹
        eBounceWithRateWaste, //有比例的质量损失反弹
    };
    public TE_TYPE meType;//当前的插值类型
    public float mfBeginHigh = 0.0f;//开始高度
    public float mfEndHigh = 0.0f;//结束高度
    public float mfCurHigh = 0.0f;//当前高度
    public float mfInitSpeed = 0.0f;//初始化速度
    public float mfCurSpeed = 0.0f;//当前速度
    /// <summary>
    /// Added to the speed each second, so the sign of this value decides whether the height drifts
    /// down toward mfEndHigh.
    /// </summary>
    public float mfAddSpeed = 0.0f;//加速度
    public float mfMinSpeed = 0.0f;//最小速度
    /// <summary>
    /// Subtracted from the landing speed in fixed-waste mode, or taken as the fraction of speed
    /// removed in rate-waste mode. The other two types ignore it.
    /// </summary>
    public float mfWaste = 0.0f;//速度衰减，可以表示恢复系数，等
    public bool mbStarted = false;//还没有开始插值
    public bool mbFinished = false;//是否完成插值
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="beginHigh">插值起始高度</param>
    /// <param name="endHigh">插值结束高度</param>
    /// <param name="initSpeed">初始速度(向上为负)</param>
    /// <param name="addspeed">重力加速度(向下为正)</param>
    /// <param name="waste">损失系数(当相应类型为eBounceWithFixedWaste时为固定值，当为eBounceWithRateWaste为恢复系数)</param>
    /// <param name="minSpeed">最小速度</param>
    /// <param name="eType">插值类型</param>
    public clTimerGravity(float beginHigh, float endHigh, float initSpeed, float addspeed, float waste, float minSpeed, TE_TYPE eType)
    {
        meType = eType;
        mfBeginHigh = beginHigh;
        mfEndHigh = endHigh;
        mfInitSpeed = initSpeed;
        mfAddSpeed = addspeed;
        mfMinSpeed = minSpeed;
        mfWaste = waste;
        // Runs reset() so the current height and speed start from the stored begin values; reset
        // reuses the same parameters to replay the motion.
        reset();
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void reset()
    {
        mfCurHigh = mfBeginHigh;
        mfCurSpeed = mfInitSpeed;
        mbStarted = false;
        mbFinished = false;
    }

    /// <summary>
    /// 数值插值函数
    /// </summary>
    /// <param name="_fSecTime">距上次调用间隔时间</param>
    /// <returns>插值返回值</returns>
    public float run(float _fSecTime)
    {
        //是否已经结束
        if (mbFinished)
            return mfEndHigh;
        //插值
        mfCurSpeed += mfAddSpeed * _fSecTime;
        // The speed is updated before the height, so each step already moves with the new speed.
        // Example: height 10, speed 0, acceleration -10 and a step of 0.1 give speed -1 and height
        // 9.9.
        mfCurHigh += mfCurSpeed * _fSecTime;
        //判断是否还要插值
        if (mfCurHigh <= mfEndHigh)
        {
            // A landing is detected when the height reaches or passes mfEndHigh. Every branch
            // snaps the height to mfEndHigh, which discards the overshoot.
            if (meType == TE_TYPE.eNoneBounce)
            {
                mfCurHigh = mfEndHigh;
                mbFinished = true;
                return mfCurHigh;
            }
            else if (meType == TE_TYPE.eBounceWithoutWaste)
            {
                mfCurHigh = mfEndHigh;
                // The speed is mirrored with no loss, so this type bounces indefinitely and never
                // sets mbFinished.
                mfCurSpeed = -mfCurSpeed;
                return mfCurHigh;
            }
            else if (meType == TE_TYPE.eBounceWithFixedWaste)
            {
                // The bounce speed becomes the landing magnitude minus mfWaste. A landing at -10
                // with a waste of 3 leaves off at 7; the motion ends once the result is at or
                // below mfMinSpeed.
                float lfSpeed = Mathf.Abs(mfCurSpeed);
                lfSpeed -= mfWaste;
                mfCurHigh = mfEndHigh;
                if (lfSpeed <= mfMinSpeed)
                    mbFinished = true;
                mfCurSpeed = lfSpeed;
                return mfCurHigh;
            }
            else if (meType == TE_TYPE.eBounceWithRateWaste)
            {
                // The magnitude is scaled by (1 - mfWaste). A landing at -10 with a waste of 0.2
                // leaves off at 8, and the motion finishes once the speed is at or below
                // mfMinSpeed.
                float lfSpeed = Mathf.Abs(mfCurSpeed);
                lfSpeed *= (1 - mfWaste);
                mfCurHigh = mfEndHigh;
                if (lfSpeed <= mfMinSpeed)
                    mbFinished = true;
                mfCurSpeed = lfSpeed;
                return mfCurHigh;
            }
        }
        // Reached while still above mfEndHigh, or when a landing happens with a type value outside
        // the four handled ones.
        return mfCurHigh;
    }

    /// <summary>
    /// 判断是否插值完成
    /// </summary>
    /// <returns>true:完成 false:未完成</returns>
    public bool isHaveFinished()
    {
        return mbFinished;
    }

    /// <summary>
    /// 判断是否开始插值
    /// </summary>
    /// <returns>true:开始插值 false:没有开始</returns>
    public bool isHaveStarted()
    {
        return mbStarted;
    }
};

/// <summary>
/// 随机数
/// </summary>
public class clTimerRandomNum
{
    int miFinalNum;//结束值
    int miJumpNum;//中间循环次数
    int miBeginNum;//循环开始值
    float mfCurTime;//当前时间
    float mfAllTime;//总时间
    public bool mbIsFinished;//差值是否完成
    public bool mbIsStart;//差值是否开始
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_fTime">总时间</param>
    /// <param name="_iFinalNum">随机结果</param>
    /// <param name="_iJumpNum">循环次数</param>
    public clTimerRandomNum(float _fTime, int _iFinalNum, int _iJumpNum)
    {
        mfAllTime = _fTime;
        mfCurTime = 0;
        miFinalNum = _iFinalNum;
        miJumpNum = _iJumpNum;
        mbIsFinished = false;
        mbIsStart = false;
        // The start digit is chosen so that adding miJumpNum lands on miFinalNum modulo 10. For a
        // final digit of 3 and 25 jumps: -22 becomes -12, then -2, then 8, and 8 + 25 = 33 ends on
        // 3.
        miBeginNum = miFinalNum - miJumpNum;
        while (miBeginNum < 0)
            miBeginNum += 10;
    }
    /// <summary>
    /// 生成数字
    /// </summary>
    /// <param name="_fSecTime">间隔时间</param>
    /// <returns>当前随机数</returns>
    public int run(float _fSecTime)
    {
        if (mbIsFinished)
            return miFinalNum;
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return miFinalNum;
        }
        float rate = mfCurTime / mfAllTime;
        // Example with a start of 8 and 25 jumps: halfway gives 8 + 12 = 20, shown as 0. The
        // truncating cast makes each digit step last a whole fraction of the time.
        int tiRetNum = miBeginNum + (int)(miJumpNum * rate);
        tiRetNum %= 10;
        return tiRetNum;
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void reset()
    {
        mfCurTime = 0;
        mbIsFinished = false;
        mbIsStart = false;
    }
};
