/*
 * Warning dialog configured through its properties before Start. Start reads them once to fill the
 * text and caption labels, to choose among a single OK layout, a Yes/No layout or an end layout,
 * and to show or hide a checkbox. OnButton1 and OnButton2 store Result 1 or 2 and close through
 * the base class, and CheckBoxValue reads the state of the toggle.
 */
using UnityEngine;
using Game;

/// <summary>
/// モーダルの警告
/// </summary>
public class ModalWarning : ModalBase
{
    private bool m_is2Button;

    private bool m_isEnd;
    private string m_caption = string.Empty;
    private string m_text = "[442200]";
    private bool m_isCheckbox = true;

    #region PROPERTY
    public bool IsUseCheckBox
    {
        get
        {
            return m_isCheckbox;
        }
        set
        {
            m_isCheckbox = value;
        }
    }


    public bool Is2Button
    {
        get
        {
            return m_is2Button;
        }
        set
        {
            m_is2Button = value;
        }
    }


    public bool IsEnd
    {
        get
        {
            return m_isEnd;
        }
        set
        {
            m_isEnd = value;
        }
    }


    public string Caption
    {
        get
        {
            return m_caption;
        }
        set
        {
            m_caption = value;
        }
    }


    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            // Text without any "[" gets the "[442200]" prefix, so "Hello" becomes "[442200]Hello".
            // A value with a "[" anywhere, such as "Item[1]", is stored unchanged. A null value
            // throws at IndexOf.
            if(value.IndexOf("[") < 0)
            {
                m_text = "[442200]" + value;
            }
            else
            {
                m_text = value;
            }
        }
    }
    #endregion

    protected override void _OnStart()
    {
        //各種設定
        base._OnStart();

        // 種別に合わせたラベルの設定を行う
        MessageData _messageData = GO.MsgMaster;

        //文言定型
        GameObject _text = GameExtention.FindChildTag(Base, "Text");
        DebugUtility.Assert(_text != null, "テキストラベルが見つかりません");
        GameExtention.SetLabelText(_text, Text);

        //キャプション
        GameObject _caption = GameExtention.FindChild(Base, "tx_congratulations");
        GameExtention.SetLabelText(_caption, Caption);

        //YesNoか、OKか
        GameObject _okBtnRoot = GameExtention.FindChild(Base, "BtnLayout1L(013)");
        GameObject _yesNoBtnRoot = GameExtention.FindChild(Base, "BtnLayout2L(014)");
        //選択肢なしにできるようにした
        GameObject _endBtnRoot = GameExtention.FindChild(Base, "BtnLayoutEnd");

        // IsEnd takes priority: when it is set, both choice layouts are hidden whatever Is2Button
        // holds.
        if (IsEnd)
        {
            _okBtnRoot.SetActive(false);
            _yesNoBtnRoot.SetActive(false);
            _endBtnRoot.SetActive(true);
        }
        else
        {
            _okBtnRoot.SetActive(!Is2Button);
            _yesNoBtnRoot.SetActive(Is2Button);
            _endBtnRoot.SetActive(false);
            
        }




        //警告メッセージの場合はチェックなしに
        GameObject _cbText = CbText;
        GameObject _cbButton = CbButton;
        _cbText.SetActive(IsUseCheckBox);
        _cbButton.SetActive(IsUseCheckBox);
        // Each time the modal starts, the checkbox label is filled from the message table and the
        // toggle is reset to off.
        if (IsUseCheckBox)
        {
            GameExtention.SetLabelText(_cbText, _messageData.GetText("KEY_warning01"));
            CheckBoxValue = false;
        }
    }

    /// <summary>
    /// チェックボックスのテキスト
    /// </summary>
    protected GameObject CbText
    {
        // Looked up by name on every access, without caching.
        get { return GameExtention.FindChild(gameObject, "tx_baitValueZero_#442200(004)"); }
    }

    /// <summary>
    /// チェックボックスのボタン
    /// </summary>
    protected GameObject CbButton
    {
        get { return GameExtention.FindChild(gameObject, "btn_00_checkOff_checkOn(003)"); }
    }

    /// <summary>
    /// チェックボックスの値
    /// </summary>
    public bool CheckBoxValue
    {
        get { return CbButton.GetComponent<UIToggle>().value; }
        set { CbButton.GetComponent<UIToggle>().value = value; }
    }


    public void OnButton1()
    {
        Result = 1;
        base.OnClose();
    }

    public void OnButton2()
    {
        Result = 2;
        base.OnClose();
    }

    public void SetAdsButton()
    {
        // Takes effect only if called before Start, since the layout is chosen only in _OnStart.
        Is2Button = true;
        IsEnd = false;
    }
}
