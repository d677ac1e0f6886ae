/*
 * Not a MonoBehaviour, so its owner must call Update, which places the camera at the observed
 * object's position plus offset, with y forced to 1 and x clamped between bounds that SetViewBoard
 * can reset.
 */
using UnityEngine;

public class FollowCamera2D
{
    private GameObject mCamera;
    private GameObject mObserveObj;
    private Vector3 mOffset;
    private float mMinX;
    private float mMaxX;
    private float mMinY;

    #region 快慢结合
    public bool isNeedJudge;
    public float maxDis;

    #endregion
    public FollowCamera2D(GameObject _Camera, GameObject _obj, Vector3 _offset, float _mMinX, float _mMaxX, float _MinY)
    {
        mCamera = _Camera;
        mObserveObj = _obj;
        mOffset = _offset;
        mMinX = _mMinX;
        mMaxX = _mMaxX;
        mMinY = _MinY;
    }

    public void Update()
    {
        Vector3 mTarget = mObserveObj.transform.position + mOffset;

        mTarget.y = 1;

        if (mTarget.x < mMinX) mTarget.x = mMinX;
        // If the bounds are inverted, this later check wins and x ends at mMaxX.
        if (mTarget.x > mMaxX) mTarget.x = mMaxX;
        mCamera.transform.position = mTarget;
    }

    public void SetViewBoard(float min,float max)
    {
        mMinX = min;
        mMaxX = max;
    }

    
}
