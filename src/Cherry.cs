/*
 * Collectible fruit: when an object named "hero" enters its trigger it credits one cherry, plays a
 * sound, refreshes and animates the run UI, and starts an eleven-frame eaten animation. While
 * uneaten, Update takes its local y from endlessCherryMove each frame; once eaten it only advances
 * the animation agent, whose callback hides the object. Because Update reads endlessCherryMove
 * whenever the cherry is uneaten, SetMoveRange must run first.
 */
using Game;
using System;
using UnityEngine;

public class Cherry : MonoBehaviour
{
    //indicate whether this cherry is Eated
    public bool isEated;
    public SRAnimationAgent agent;  //eated的动画播放代理器

    #region 无限模式

    public clTimerBetweenValue endlessCherryMove;         //这个用来控制无限模式下的小上下移动

    #endregion

    private SpriteRenderer _sr;

    #region other implement methon
    public SpriteRenderer sr
    {
        get
        {
            // The lazy lookup lets Reset set the sprite even when it runs before Start.
            if (_sr == null)
            {
                _sr = GetComponent<SpriteRenderer>();
            }
            return _sr;
        }

        set
        {
            _sr = value;
        }
    }
    #endregion
    void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
        agent = new SRAnimationAgent(sr);
        agent.AddMotion("eated", new string[] { "yintao1", "yintao2", "yintao3", "yintao4", "yintao5", "yintao6", "yintao7", "yintao8", "yintao9", "yintao10", "yintao11" }, 0.5f,false
           ,new Action(() => {
                 gameObject.SetActive(false);
                 isEated = false;
                   
               }
        ));
    }

    // Update is called once per frame
    void Update()
    {
        if (!isEated)
        {
            // Keeps local x, takes y from the timer and forces z to 0.
            transform.localPosition =new Vector3(transform.localPosition.x,endlessCherryMove.fRun(Time.deltaTime),0);

        }
        else
        {
            agent.Run(Time.deltaTime);
        }
    }

    public void Eat() {
        //award player one cherry
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(1);
        Single<AudioManager>.m_Instance.AddSound("eating_fruit");
        //update ugui for cheryy
        UGUI_GameRun game = Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun");
        game.UpdateCherryNum();

        game.PlayCherryAni();
        isEated = true;
        agent.ChangeMotion("eated");
    }
    /// <summary>
    /// 供外界调用的重置
    /// </summary>
    public void Reset() {
        gameObject.SetActive(true);
        isEated = false;
        sr.sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("yintao");
    }
    /// <summary>
    /// 为无限模式的yintao上下波动提供范围，所有无限模式的yintao都要调用一次
    /// </summary>
    public void SetMoveRange() {
        endlessCherryMove = new clTimerBetweenValue(1, transform.localPosition.y, transform.localPosition.y+0.1f, true);
        Reset();
    }

    /// <summary>
    /// 隐藏yintao
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // This guard stops a second overlap during the animation from crediting the cherry twice.
        if (isEated) return;
        if (other.name == "hero")
        {
            Eat();
        }
    }
}
