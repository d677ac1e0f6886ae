/*
 * 移动地面: goes from its start to start + moveDis in moveTime seconds and back, again and again,
 * and carries the hero standing on it (the hero is its child until it leaves). After a jump
 * (HeroStateJump sets moveGroundCooler) it does not take the hero again for that many frames.
 */
using UnityEngine;

public class MoveGround : MonoBehaviour
{
    public Vector3 moveDis;
    public float moveTime;
    public int moveGroundCooler;

    private clTimerBetweenValue moveBtv;

    void Start()
    {
        moveBtv = new clTimerBetweenValue(moveTime, transform.localPosition, transform.localPosition + moveDis, true);
    }

    void Update()
    {
        if (moveGroundCooler > 0)
        {
            moveGroundCooler--;
        }
        transform.localPosition = moveBtv.vRun(Time.deltaTime);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "hero" && col.contacts[0].normal.y < 0 && moveGroundCooler <= 0)
        {
            Single<Global>.m_Instance.mGameMain.Hero.land = this;
            col.transform.SetParent(transform);
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.name == "hero" && col.transform.parent == transform)
        {
            Single<Global>.m_Instance.mGameMain.Hero.land = null;
            Single<Global>.m_Instance.mGameMain.ResetHeroTransform();
        }
    }
}
