using UnityEngine;

/// <summary>
/// 音楽を再生するためのSE用ベース
/// </summary>
public class PlaySoundSe : PlaySound
{
    public enum No
    {
        JING01, // ジングル1
        JING02, // ジングル2
        GET, // ゲット
        TAP, // タップ
        OK, // OK系ボタン
        Close, // クローズボタン
        Ex,
    };

    /// <summary>
    /// モーダルのボタン操作用SE(SEリストの配列番号)
    /// </summary>
    public enum SeType
    {
        Touch = (int)No.TAP, // タップ
        TouchCancel = (int)No.Close, // キャンセル・クローズ
    };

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
}
