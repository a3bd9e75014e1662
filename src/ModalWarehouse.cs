/*
 * Lists inventory units in a scroll view and lets the user place one on a stall. Start fills the
 * header text and the owned-of-total count, adds one item per entry in the master's inventory
 * order, lays them out and enables the controller's WarehouseBtn flag. A tap on an item's put
 * button calls OnSelectMenu with that unit id. Closing is refused while the controller reports a
 * pending reward stall placement.
 */
using System;
using UnityEngine;
using Game;

public class ModalWarehouse : ModalScrollView
{
	public bool m_btnActive = true;

	public int pageScrollNum = 3;

	public ModalWarehouse()
	{
	}

	protected override void _OnStart()
	{
		base._OnStart();

		GameObject baseObject = Base;
		MessageData messageData = GlobalObjects.Instance.MsgMaster;
		GameExtention.SetChildLabelText( baseObject, "tx_body_#442200(007)", messageData.GetText("KEY_inventory02") );

		SaveData.UserGame userGame = GlobalObjects.Instance.UD.data.game;
		UnitMaster unitMaster = GlobalObjects.Instance.UM; 
		string kindNum = string.Format(messageData.GetText("KEY_inventory03"), GlobalObjects.Instance.UD.GetHaveGnmUnitCnt(), GlobalObjects.Instance.UD.GetGnmUnitMax());
		GameExtention.SetChildLabelText( baseObject, "tx_kindNum_#c80000(008)", kindNum );

		// アイテム用のデータセットアップ
		foreach(UnitMaster.UnitOrder unitOrder in unitMaster.GetOrderInventoryItems){
			// unitOrder.ofs indexes the user's unit list, which links the master order to the
			// saved state.
			SaveData.UserUnitInfo userUnitInfo = userGame.userUnitInfo[unitOrder.ofs];
			AssetUnitMaster.Data unitMasterData = unitMaster.GetData(userUnitInfo.unitId);
			_AddItem( userGame, userUnitInfo, unitMasterData );
		}

		RepositionItem();

		GameController gc = GlobalObjects.Instance.GC;
		gc.WarehouseBtn = true;
	}

	#region ScrollView
	private void _AddItem( SaveData.UserGame i_UserGame,
						   SaveData.UserUnitInfo i_UserUnitInfo,
						   AssetUnitMaster.Data i_UnitMasterData )
	{
		GameObject menuItem = AddMenuItem();
		ModalWarehouseItem btnItem = menuItem.GetComponent<ModalWarehouseItem>();

		// The delegate carries the unit id as the first argument and the item object as the
		// second, matching the signature of OnSelectMenu.
		EventDelegate eventDelegate = new EventDelegate( this, "OnSelectMenu" );
		eventDelegate.parameters[0].value = i_UnitMasterData.unitId;
		eventDelegate.parameters[1].obj = menuItem;

		btnItem.Setup( i_UserUnitInfo, eventDelegate );
		// Thumbnail Setup
		if(i_UserUnitInfo.have == true){	// 登録済みのみアイコンセットアップ
			btnItem.SetThumbnail(i_UnitMasterData.unitId);
		}else{	// 未登録は ？表示（? のみ）
			// Units the user does not have get the unit_0061 thumbnail instead of their own.
			btnItem.SetThumbnail("unit_0061");
		}
	}

	public void OnSelectMenu( string i_unitId, UnityEngine.Object i_menuItem ) {	// 屋台に置くタイミング
		GameController gc = GlobalObjects.Instance.GC;
		// Only the first tap acts. WarehouseBtn stays false after it, and the code here sets it
		// true again only on start.
		if(gc.WarehouseBtn == true) {	// 二回押しで落ちる対策
			if(i_unitId == "unit_0018"){
				gc.ShowWarning(GameController.Warning.GnmMsgAdsItem);	// 広告を見るとゲットできるアイテムの場合広告を開く
			}else{
				gc.SetYataiItem( i_unitId );	// タップしたときに屋台にセットする処理
				// Refreshes every item's put button, because a placement changes the free stall
				// count they all check.
				_UpdateMenuItems();
			}
			gc.WarehouseBtn = false;	// 二回タップ対策として
		}
	}

	public override void OnClose()
	{
		if( GlobalObjects.Instance.GC.CheckRewardYataiPut() ) { return; }	// 広告報酬の屋台設置待ちは閉じない
		base.OnClose();
	}

	/// <summary> 既存のアイテムを取得済み状態で再描画 </summary>
	public void UpdateMenu()
	{
		_UpdateMenuItems();
	}

	/// <summary> アイテム一覧を取得済み状態で再描画 </summary>
	protected void _UpdateMenuItems()
	{
		_ExcecuteMenuItem( ( g ) => {
			ModalWarehouseItem item = g.GetComponent<ModalWarehouseItem>();
			if(item != null){
				item.UpdatePutButton();
			}
		});
	}
	#endregion

	public void OnPageLeft()
	{
		// A positive amount scrolls for the left button and a negative one for the right.
		ScrollViewObject.GetComponent<UIScrollView>().Scroll(1f);
		PlaySeChange();
	}

	public void OnPageRight()
	{
		ScrollViewObject.GetComponent<UIScrollView>().Scroll(-1f);
		PlaySeChange();
	}
}
