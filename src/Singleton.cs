using UnityEngine;

/// <summary>
/// 씬에 하나만 있는 스크립트의 베이스. Instance는 씬에 있는 T (오브젝트가 비활성이어도 찾음),
/// 없으면 새 오브젝트에 T를 붙여서 반환.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            T instance = FindObjectOfType<T>(true);
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
