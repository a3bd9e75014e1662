/// <summary>
/// オブジェクト関係の定数
/// </summary>
public static class Obj
{
	/// <summary>
	/// 影の種類(MaterialAnim.shadowTypeの値、0は通常の影)
	/// </summary>
	public enum ShadowType
	{
		BIG = 1,	// 大きい影
	}
}
