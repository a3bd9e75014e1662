using UnityEngine;

namespace Game
{
	/// <summary>
	/// プッシュ通知文章マスター
	/// </summary>
	public class AssetMessageNotify : AssetMessageGame
	{
	}
}
