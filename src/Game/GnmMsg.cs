/*
 * Plain record grouping a data name, text, an integer and a float.
 */
using UnityEngine;
using Serialize;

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
