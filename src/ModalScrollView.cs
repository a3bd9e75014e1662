/*
 * Modal holding an NGUI scroll view whose items are clones of prefabItemMenu placed under the
 * child named Grid. AddMenuItem gives each clone an indexed name, and GetMenuItem and
 * _ExcecuteMenuItem rely on that name to find items again, with m_itemCount as the running index.
 * Awake binds the prefab's drag handlers to the scroll view, hides the page buttons and computes
 * how many rows fit on one page. RepositionItem re-lays out the grid and scrolls back to the start
 * after items change.
 */
using UnityEngine;
using System;

public class ModalScrollView : ModalBase
{
    public GameObject prefabItemMenu;
    public GameObject prefabThumbnail;
    public GameObject scrollViewObject;

    /// <summary>
    /// スクロールビュー内専用のコンテナ
    /// MainPanelで移動しても影響を受けない
    /// </summary>
    GameObject m_scrollViewContainer;
    GameObject m_leftPageButton;
    GameObject m_rightPageButton;

    [SerializeField]
    int m_itemCount;

    ///1ページ分のアイテム数
    [SerializeField]
    protected short m_pageCost = 3;

    #region LIFE_CYCLE
    /// <summary>
    /// Awake
    /// </summary>
    protected override void _OnAwake()
    {
        base._OnAwake();

        UIScrollView _scrollViewObj = ScrollViewObject.GetComponent<UIScrollView>();

        //最初のワンホンを影響を受けないようにしておく
        if (prefabItemMenu != null)
        {
            // Binding the drag handlers on prefabItemMenu itself means every clone made from it by
            // AddMenuItem already drags this scroll view.
            GameExtention.ExecuteChildTags(prefabItemMenu, "ScrollItem", delegate(GameObject _g)
            {
                UIDragScrollView _dragScrollView = _g.GetComponent<UIDragScrollView>();
                if (_dragScrollView != null)
                {
                    _dragScrollView.scrollView = _scrollViewObj;
                }
            });
        }


        // 共通部
        //　ページボタン
        LeftPageButton.SetActive(false);
        RightPageButton.SetActive(false);

        UIGrid _grid = GameExtention.GetFindChildAndComponent<UIGrid>(ScrollViewObject, "Grid");
        UIPanel _panel = ScrollViewObject.GetComponent<UIPanel>();

        //グリットの高さからページ遷移数を取得する
        //スクロールビューの表示領域
        m_pageCost =(short) (_panel.height / _grid.cellHeight);
        // Rows per page is the panel height divided by the cell height, truncated; for example,
        // 300 / 100 gives 3. A panel shorter than one cell gives 0, which is raised to 1. This
        // replaces the serialized default.
        if (m_pageCost < 1)
        {
            m_pageCost = 1;
        }
    }
    #endregion

    /// <summary>
    /// メニュー項目を追加
    /// インデックスをつけて名前を変更
    /// </summary>
    /// <returns></returns>
    protected GameObject AddMenuItem()
    {
        GameObject _item = NGUITools.AddChild(ScrollViewInFrame, prefabItemMenu);
        // Uses the counter, then increments it: with m_itemCount 7 the item is named ItemIndex007
        // and the counter becomes 8.
        _item.name = MakeItemName(m_itemCount++);
        return _item;
    }

    public int MenuCount
    {
        get
        {
            return m_itemCount;
        }
        // Changing the count adds or removes no items; it only changes the index the next
        // AddMenuItem uses.
        set
        {
            m_itemCount = value;
        }
    }

    protected const string MenuItemName = "ItemIndex";
    protected string MakeItemName(int i_menuItemIndex)
    {
        // D3 pads to at least three digits, so 5 gives ItemIndex005 and 1234 gives ItemIndex1234.
        return MenuItemName + string.Format("{0:D3}", i_menuItemIndex);
    }

    /// <summary>
    /// スクロールビューオブジェクト
    /// サブクラスから参照させる為に公開
    /// </summary>
    protected GameObject ScrollViewObject
    {
        get
        {
            DebugUtility.Assert(scrollViewObject !=  null, "スクロールビューが設定されてません");

            return scrollViewObject;
        }
    }

    protected GameObject ScrollViewInFrame
    {
        get
        {
            if (m_scrollViewContainer != null)
                return m_scrollViewContainer;

            // Cached after the first successful lookup of the Grid child.
            return m_scrollViewContainer = GameExtention.FindChild(ScrollViewObject, "Grid");
        }
    }


    protected void RepositionItem()
    {
        UIGrid _grid = GameExtention.GetFindChildAndComponent<UIGrid>(ScrollViewObject, "Grid");
        _grid.Reposition();

        // グリッドを再配置したら必ず一番左に設定する
        UIScrollView _scrollViewObj = ScrollViewObject.GetComponent<UIScrollView>();
        // A drag amount of (0,0) puts the content at its start. The scroll view's local Y is then
        // set to the negative of the panel's clip offset Y; for example, an offset of 40 gives
        // -40.
        _scrollViewObj.SetDragAmount(0f, 0f, false);
        //	ScrollViewの表示位置+ 一番上の位置へ移動
        GameExtention.SetLocalPositionY(ScrollViewObject.transform, -_scrollViewObj.panel.clipOffset.y);
    }

    /// <summary>
    /// 指定されたメニュー項目のオブジェクトを返す
    /// </summary>
    /// <returns></returns>
    public GameObject GetMenuItem(int i_menuItemIndex)
    {
        // Only direct children of the Grid are searched, by the name MakeItemName builds, so a
        // renamed item is not found.
        Transform _menuItem = ScrollViewInFrame.transform.Find(MakeItemName(i_menuItemIndex));
        if (_menuItem == null)
        {
            DebugUtility.Log(string.Format("指定メニュー項目({0})が見つかりませんでした", i_menuItemIndex));
            return null;
        }
        return _menuItem.gameObject;
    }
    //指定メニュー項目にサムネイルをセット
    protected GameObject SetMenuThumbnail(GameObject i_menuItem, string i_unitId)
    {
        return SetThumbnail(i_menuItem, i_unitId);
    }


    public GameObject LeftPageButton
    {
        get
        {
            if (m_leftPageButton == null)
            {
                m_leftPageButton = GameExtention.FindChildTag(gameObject, "Left");
            }
            return m_leftPageButton;
        }
    }
    public GameObject RightPageButton
    {
        get
        {
            if (m_rightPageButton == null)
            {
                m_rightPageButton = GameExtention.FindChildTag(gameObject, "Right");
            }
            return m_rightPageButton;
        }
    }

    protected void _ExcecuteMenuItem(Action<GameObject> i_action)
    {
        foreach (Transform _child in ScrollViewInFrame.transform)
        {
            // Any child whose name contains ItemIndex counts; other children of the Grid are
            // skipped.
            if (_child.name.IndexOf(MenuItemName) >= 0)
                i_action(_child.gameObject);
        }
    }

}
