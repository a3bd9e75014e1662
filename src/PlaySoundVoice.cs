/*
 * Voice player that can play by list index or by clip name. Names are looked up in a name-to-index
 * table built from soundList in Awake, and nothing plays while the saved volume is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 音楽を再生するためのボイス用ベース
/// </summary>
public class PlaySoundVoice : PlaySound
{
    private Dictionary<string, int> m_voiceList;

    protected override void _OnAwake()
    {
        base._OnAwake();

        // リストの作成
        m_voiceList = new Dictionary<string, int>();

        // 先に作る
        int _count = soundList.Count();

        // サウンドリストのループ
        for (int _i = 0; _i < _count; _i++)
        {
            // Dictionary.Add throws on a repeated key, so every clip in soundList needs a distinct
            // name.
            m_voiceList.Add(soundList[_i].name, _i);
        }
    }

    /// <summary>
    /// SEを再生する
    /// </summary>
    /// <param name="i_no">SEリストの配列番号(0～</param>
    public override void Play(int i_no)
    {
        // サウンド音量が0のときは再生させない
        if (0 < m_saveVolume)
        {
            m_audioSource.PlayOneShot(soundList[i_no]);
        }
    }

    public override void Play(string i_name)
    {
        // サウンド音量が0のときは再生させない
        if (0 < m_saveVolume)
        {
            // An unknown name throws KeyNotFoundException instead of playing nothing.
            m_audioSource.PlayOneShot(soundList[m_voiceList[i_name]]);
        }
    }
}
