/// <summary>
/// 普通单例基类：第一次访问 Instance 时创建（不是 MonoBehaviour）。
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance = null;

    public static T Instance
    {
        get
        {
            // Made on the first read and then kept; T needs a public parameterless constructor.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
