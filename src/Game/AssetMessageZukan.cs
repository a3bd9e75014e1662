using UnityEngine;

namespace Game
{
	/// <summary>
	/// 図鑑文章マスター
	/// </summary>
	public class AssetMessageZukan : AssetMessageGame
	{
	}
}
