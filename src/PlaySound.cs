using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 音楽を再生するためのベース
/// </summary>
public class PlaySound : ObjectBase
{
    /// <summary>
    /// 音の番号リスト
    /// </summary>
    public List<AudioClip> soundList;

    /// <summary>
    /// オーディオソース
    /// </summary>
    protected AudioSource m_audioSource;

    /// <summary>
    /// 音量セーブ用(ミュート代入用)
    /// </summary>
    protected float m_saveVolume;

    protected override void _OnAwake()
    {
        m_audioSource = gameObject.GetComponent<AudioSource>();
        m_saveVolume = m_audioSource.volume;
    }

    /// <summary>
    /// 音を再生する
    /// </summary>
    public virtual void Play(int i_no)
    { }

    public virtual void Play(string i_name)
    { }

    /// <summary>
    /// 音を止める
    /// </summary>
    public virtual void Stop()
    { }

    /// <summary>
    /// 0.0f～1.0fのVolume
    /// </summary>
    public virtual float Volume
    {
        get
        {
            return m_saveVolume;
        }
        set
        {
            m_saveVolume = Mathf.Clamp01(value);
            m_audioSource.volume = m_saveVolume;
        }
    }
}
