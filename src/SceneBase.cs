/*
 * Scene controller that waits for the global object to report Initialize before starting. Unity's
 * Start is left empty, and Update calls _OnStart once on the first frame the flag is true, then
 * _OnUpdate on every frame after that. It also finds and caches the main camera under the global
 * object and the UI Root.
 */
using UnityEngine;

[RequireComponent(typeof(Bootstrap))]
public class SceneBase : ObjectBase
{
    //======================================
    // メンバ変数
    //======================================
    protected Camera m_mainCamera;
    protected GameObject m_uiRoot;

    //======================================
    // プロパティ
    //======================================
    public Camera MainCamera
    {
        get
        {
            if (m_mainCamera == null)
            {
                if (GO == null)
                {
                    // Returns null while there is no global object, without caching.
                    return null;
                }

                m_mainCamera = GameExtention.GetFindChildAndComponent<Camera>(GO.gameObject, "Main Camera");
            }
            return m_mainCamera;
        }
    }


    public GameObject UI
    {
        get
        {
            if (m_uiRoot == null)
            {
                // GameObject.Find returns only active objects; a failed lookup is retried on the
                // next access.
                m_uiRoot = GameObject.Find("UI Root");
            }
            return m_uiRoot;
        }
    }


    //======================================
    // メソッド
    //======================================
    private bool m_isInitialize;


    protected override void Start()
    {
    }

    protected override void Update()
    {
        if (m_isInitialize)
        {
            _OnUpdate();
        }
        else
        {
            if (GO.Initialize)
            {
                // The frame that runs _OnStart does not run _OnUpdate; updates begin on the next
                // frame.
                _OnStart();
                m_isInitialize = true;
            }
        }
    }
}
