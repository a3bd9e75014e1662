/*
 * Scroll view item that finds its child tagged Thumb on first use and places a cloned thumbnail
 * prefab there for a unit id, with the shadow turned off. On Start it plays an elastic scale-up of
 * that Thumb object from 0.3 to its own scale over half a second.
 */
using UnityEngine;

public class ModalScrollViewItem : ObjectBase
{
    //	オブジェクト取得＆キャッシュ
    GameObject m_thumb;

    public GameObject Thumb
    {
        get
        {
            if (m_thumb == null)
            {
                m_thumb = GameExtention.FindChildTag(gameObject, "Thumb");
            }
            return m_thumb;
        }
    }

    /// <summary>
    /// サムネイルを配置する
    /// </summary>
    /// <returns></returns>
    public GameObject SetThumbnail(string i_unitId)
    {
        GameObject _thumb = NGUITools.AddChild(Thumb, GO.GetClonePrefab(Game.GlobalObjects.GamePrefab.pfThumbnail));
        Thumbnail _thumbnail = _thumb.GetComponent<Thumbnail>();
        _thumbnail.SetUnitID(i_unitId);
        _thumbnail.isShadow = false;
        return _thumb;
    }


    protected override void _OnStart()
    {
        // サムネイルのアニメーション
        iTween.ScaleFrom(Thumb, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f, "delay", 0f, "easetype", iTween.EaseType.easeOutElastic));
    }

}
