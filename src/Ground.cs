/*
 * 地面: remembers the ground the hero last landed on and the one it last left after standing on it
 * (Hero.lastEnter / lastExit, used by Relive), and ends a jump when the hero lands on its top.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        //只算从上方落地，碰到侧面不算
        if (col.gameObject.name != "hero" || col.contacts[0].normal.y >= 0)
            return;

        Hero hero = Single<Global>.m_Instance.mGameMain.Hero;
        hero.lastEnter = gameObject;
        if (hero.IsState(HeroStateBase.StateType.Air))
        {
            hero.ChangeState("idle");
        }
        else if (hero.IsState(HeroStateBase.StateType.HurdleAir))
        {
            hero.ChangeState("hurdleMove");
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        Hero hero = Single<Global>.m_Instance.mGameMain.Hero;
        if (col.gameObject.name == "hero" && hero.lastEnter == gameObject)
        {
            hero.lastExit = gameObject;
        }
    }
}
