/*
 * 栏杆: in hurdle mode, the hero touching it ends the run.
 */
using UnityEngine;

public class Hurdle : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "hero")
        {
            Single<StageManager>.m_Instance.FinishHurdle();
        }
    }
}
