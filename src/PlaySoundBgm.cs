/*
 * Background music player that keeps one clip on its AudioSource and remembers the playing index
 * in PlayNo, which is -1 before anything plays. It can halve the output volume without changing
 * the saved volume.
 */
using UnityEngine;

/// <summary>
/// 音楽を再生するためのアンビエント用ベース
/// </summary>
public class PlaySoundBgm : PlaySound
{
    /// <summary>
    /// 現在アンビエントで再生している、リソースリストの配列番号
    /// なにも流していないときは-1が入る
    /// </summary>
    public int PlayNo { get; private set; }

    protected override void _OnAwake()
    {
        base._OnAwake();
        PlayNo = -1;
    }

    /// <summary>
    /// BGMを再生する
    /// </summary>
    /// <param name="i_no">BGMリストの配列番号(0～)</param>
    public override void Play(int i_no)
    {
        //現在と同じアンビエント音なら、何もしない
        if (i_no == PlayNo)
            return;

        //音を再生してアンビエント音No取得
        m_audioSource.clip = soundList[i_no];
        // Reached only for an index different from PlayNo; repeating the current index returns
        // earlier, so the track does not restart.
        m_audioSource.Play();
        PlayNo = i_no;
    }


    /// <summary>
    /// BGM環境音をハーフ音量にするか設定する
    /// </summary>
    public bool EnvHalfVlume
    {
        set
        {
            if (value)
            {
                // The saved volume is left as it is: 0.8 plays at 0.4 while Volume still reports
                // 0.8. Setting Volume afterwards restores the full level.
                m_audioSource.volume = m_saveVolume / 2;
            }
            else
            {
                m_audioSource.volume = m_saveVolume;
            }
        }
    }
}
