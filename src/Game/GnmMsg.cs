using UnityEngine;
using Serialize;
using GameDataEditor;

namespace Game
{
	public class GnmMsg
	{
		public string		dataName;
		public string		text;
		public int			sub;
		public float		time;
	}
}
