namespace Game
{
	/// <summary>
	/// サプライズミッション
	/// </summary>
	public class SpecialMissionTable
	{
		/// <summary>
		/// 達成条件(GameController.SecretMisson_Checkに渡す種類、Config_GnmのMISSON_TYPEと同じ値)
		/// </summary>
		public enum Condition
		{
			GetChar = Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_GET,		// 指定キャラを手に入れた数
			GetNewChar = Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_CMP,	// 新しいキャラを手に入れた(キャラ図鑑)
		}
	}
}
