/*
 * Scroll-view item type whose Setup takes a unit's save record and a click delegate.
 */
using UnityEngine;
using Game;

//モーダルスクロールビューアイテム
public class ModalZukanItem : ModalScrollViewItem
{
    public void Setup(SaveData.UserUnitInfo i_UserUnitInfo, EventDelegate i_eventDelegate )
	{

	}
}
