/*
 * String-to-string message table built on TableBase, where Import copies every key and value of a
 * game message asset through SetValue.
 */
using UnityEngine;
using Serialize;

namespace Game
{
	public class MessageList : TableBase<string, string, MessagePair>
	{
		public void Import( AssetMessageGame i_msgObj )
		{
			var list = i_msgObj.GetList();
			list.ForEach( delegate(AssetMessageGame.Data x)
			{
				SetValue(x.key,x.value);
			});
		}
	}


	public class MessagePair : KeyAndValue<string, string>
	{
	}
}
