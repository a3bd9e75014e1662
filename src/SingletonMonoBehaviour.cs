/*
 * Keeps one instance of each subclass T in a static field. Instance looks it up lazily with
 * FindObjectOfType. Awake registers the first component to wake, and any later duplicate removes
 * itself.
 */
using UnityEngine;

/// <summary>
/// シングルトン
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    /// <summary>インスタンス</summary>
	private static T m_instance = null;

    /// <summary>公開用プロパティ</summary>
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                // If the scene has no T, this logs an error and returns null; the next access
                // searches again.
                m_instance = (T)FindObjectOfType(typeof(T));
                if (m_instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return m_instance;
        }
    }


    /// <summary>
    /// 主に継承先Awake用
    /// </summary>
    protected void Awake()
    {
        // CheckInstance is protected so a subclass with its own Awake can call it.
        CheckInstance();
    }

    /// <summary>
    /// インスタンスチェック
    /// </summary>
    protected bool CheckInstance()
    {
        if (m_instance == null)
        {
            // The first component to get here becomes the instance.
            m_instance = (T)this;
            return true;
        }
        else if (this == Instance)
        {
			return true;
        }
		// Removes only the duplicate component, not its GameObject.
		Destroy(this);
        return false;

    }
}
