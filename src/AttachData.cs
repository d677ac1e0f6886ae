/*
 * Holds one object on a GameObject, set by Extension.AttachData and read back with GetData.
 */
using UnityEngine;

public class AttachData : MonoBehaviour
{
    public object m_Data;

    public T GetData<T>()
    {
        return (T)m_Data;
    }
}
