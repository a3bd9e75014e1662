/// <summary>
/// ゲーム全体で使う定数
/// </summary>
public static class GlobalConstant
{
	/// <summary>
	/// 演出で鳴らすSE(SEリストの配列番号、GameController.SetPlayingSEに渡す)
	/// </summary>
	public enum PlayingEffSE
	{
		SeCoinPuop = (int)PlaySoundSe.No.GET,		// コインが出る・転がる音(ゲット)
		SeSpecialCoin = (int)PlaySoundSe.No.Ex,		// 機能コイン(アイテム)獲得の音
	}
}
