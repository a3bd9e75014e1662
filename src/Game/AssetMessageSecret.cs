using UnityEngine;

namespace Game
{
	/// <summary>
	/// シークレット字真相文章マスター
	/// </summary>
	public class AssetMessageSecret : AssetMessageGame
	{
	}
}
