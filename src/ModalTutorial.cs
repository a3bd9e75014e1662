/*
 * Multi-page tutorial modal. The buttons change m_page and set m_updateStep. The next Update then
 * redraws by toggling three page objects and three button layouts and clears the flag, so the
 * layout work happens once per change, not every frame. Advancing past the last page closes the
 * modal.
 */
using UnityEngine;

/// <summary>
/// チュートリアルのモーダル
/// </summary>
public class ModalTutorial : ModalBase
{
    private int m_page;
    private int m_updateStep;

    protected override void _OnStart()
    {
        //各種設定
        base._OnStart();

        //変数初期化
        m_page = 0;
        // Starting at 1 makes the first Update draw page 0.
        m_updateStep = 1;
        //初期化済みに設定
        GO.UD.SetTutorialflg(false);
        
    }

    protected override void _OnUpdate()
    {
        base._OnUpdate();

        if (0 < m_updateStep)
        {
            UpDatePage();
        }
    }


    public void OnButton1()
    {
        // m_page never drops below 0, so going back from the first page only redraws it.
        if (0 < m_page)
        {
            m_page--;
        }
        m_updateStep = 1;
        GO.SE.Play((int)PlaySoundSe.No.Close);
    }

    public void OnButton2()
    {
        m_page++;

        // Example: if the maximum is 3, pressing next on page 2 makes m_page 3 and closes the
        // modal instead of redrawing.
        if (Game.Config_Gnm.CONFIG_GNM_TUTORIAL_PAGE_MAX <= m_page)
        {
            OnClose();
        }
        else
        {
            m_updateStep = 1;
            GO.SE.Play((int)PlaySoundSe.No.OK);
        }
    }

    public override void OnClose()
    {
        
        base.OnClose();
    }


    public void UpDatePage()
    {
        GameObject _go = Base;
        GameObject _page1 = GameExtention.FindChild(_go, "page1");
        GameObject _page2 = GameExtention.FindChild(_go, "page2");
        GameObject _page3 = GameExtention.FindChild(_go, "page3");
        GameObject _buttonLayout = GameExtention.FindChild(_go, "BtnLayout");
        GameObject _buttonLayout_st = GameExtention.FindChild(_go, "BtnLayout_St");
        GameObject _buttonLayout_last = GameExtention.FindChild(_go, "BtnLayout_Last");

        // Page 0 shows the starting layout and page 2 the last layout. Every other value,
        // including 1, shows page2 with the middle layout.
        if (m_page == 0)
        {
            _page1.SetActive(true);
            _page2.SetActive(false);
            _page3.SetActive(false);
            _buttonLayout.SetActive(false);
            _buttonLayout_st.SetActive(true);
            _buttonLayout_last.SetActive(false);
        }
        else if (m_page == 2)
        {
            _page1.SetActive(false);
            _page2.SetActive(false);
            _page3.SetActive(true);
            _buttonLayout.SetActive(false);
            _buttonLayout_st.SetActive(false);
            _buttonLayout_last.SetActive(true);
        }
        else
        {
            _page1.SetActive(false);
            _page2.SetActive(true);
            _page3.SetActive(false);
            _buttonLayout.SetActive(true);
            _buttonLayout_st.SetActive(false);
            _buttonLayout_last.SetActive(false);
        }

        // Clearing the flag stops _OnUpdate from redrawing until a button sets it again.
        m_updateStep = 0;
    
    }
}
