/// <summary>
/// Lazily creates one shared T with new T() the first time m_Instance is read, and reuses it
/// afterwards.
/// </summary>
public class Single<T> where T : new()
{
    static T m_instance;
    public static T m_Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }

}
