/*
 * Loads the unit master table for the current language from Resources, keys each entry by its unit
 * ID, and answers lookups, counts and display-order lists over it. Setup must run first. It builds
 * the table and the per-type count array, and counts how many entries have a shop number or stock
 * number above zero so the order arrays can be sized. The total count, the animal count and the
 * shop order are cached after first use. The inventory order joins master data with the player's
 * saved unit info again on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniLinq;

namespace Game {
  /// <summary>
  /// ユニットマスター管理クラス.
  /// </summary>
  public class UnitMaster {
    private UnitMasterList m_units; // ユニットリスト
    private int m_totalCount; // 総数

    private int[] m_typesCount; // 各タイプ別の所持数
    private int m_shopOrderCount; // お店への表示順序カウント
    private int m_inventoryOrderCount; // 持ち物表示順カウント
    private UnitOrder[] m_shopOrder; // 持ち物ソート
    private UnitOrder[] m_inventoryOrder; // 持ち物ソート

    /// <summary>
    /// 必要なデータの抽出をする.
    /// </summary>
    public void Setup() {
      // The path includes GlobalObjects' LangDir, so each language directory supplies its own copy
      // of the master data.
      AssetUnitMaster aum = Resources.Load( "Data/Master/" + SingletonMonoBehaviour<GlobalObjects>.Instance.LangDir + "/AssetUnitMaster" ) as AssetUnitMaster;
      DebugUtility.Assert(aum != null, "AssetUnitMaster が nullです");
      m_units = new UnitMasterList();
      m_units.Import(aum);

      // Zero doubles as "not counted yet": GetCount recounts on every call while this cache is
      // still zero.
      m_totalCount = 0; // 総数クリア
      // 各タイプ以外に持っている数をクリアしておく
      m_typesCount = new int[(int)UnitConstant.Type.Num];
      for(int i = 0;i < (int)UnitConstant.Type.Num;i++) {
        m_typesCount[i] = 0;
      }

      // 順序をカウントする
      m_shopOrderCount = 0;
      m_inventoryOrderCount = 0;
      // These counts size the order arrays, so they count master entries whether or not the player
      // has info for the unit.
      Foreach(( _i,_x ) => {
        if(_x.shopNumber > 0) {
          m_shopOrderCount++;
        }
        if(_x.stockNumber > 0) {
          m_inventoryOrderCount++;
        }
      });
      // Clearing the shop cache makes the next GetOrderShopItems read rebuild it from the freshly
      // loaded table.
      m_shopOrder = null;
      m_inventoryOrder = null;
    }

    /// <summary>
    /// ユニットマスターデータを取得
    /// </summary>
    public AssetUnitMaster.Data GetData(string i_key) {
      return m_units.GetValue(i_key);
    }

    /// <summary>
    /// ユニットマスターデータを取得
    /// </summary>
    public AssetUnitMaster.Data GetDataFromId(int i_id) {
      // Builds the key with at least four digits: 7 becomes "unit_0007", while 12345 becomes
      // "unit_12345".
      return GetData(string.Format("unit_{0:D4}", i_id));
    }

    /// <summary>
    /// ユニットの総数を取得
    /// </summary>    
    public int GetCount() {
      if(m_totalCount == 0) { // キャッシュする
        m_units.Apply();
        m_totalCount = m_units.GetList().Count();
      }
      return m_totalCount;
    }
    /// <summary>
    /// 動物の数を考える
    /// </summary>
    public int GetAnimalCount() {
      // 動物の数は膨大に増えると思われるので、計算はできるだけキャッシュ化しておく
      if(m_typesCount[(int)UnitConstant.Type.Animal] == 0) {
        // Counted once and stored in m_typesCount; a stored result of zero means the whole list is
        // scanned again on the next call.
        int animalCount = 0; // 動物の数
        m_units.Apply();
        foreach(var p in m_units.GetList()) {
          if(p.Value.type == (int)UnitConstant.Type.Animal) {
            animalCount++;
          }
        }
        m_typesCount[(int)UnitConstant.Type.Animal] = animalCount; // 結果記録しておく
      }
      return m_typesCount[(int)UnitConstant.Type.Animal];
    }

    /// <summary>
    /// すべての要素に対して引数の処理をかける.
    /// </summary>
    public void Foreach(Action<int,AssetUnitMaster.Data> i_action ) {
      // The index starts at zero and follows the table's list order, passed alongside each entry.
      int index = 0;
      m_units.Apply();
      foreach(var p in m_units.GetList()) {
        i_action.Invoke(index++,p.Value);
      }
    }

    /// <summary>
    /// （お店への）表示順序で参照をまとめたものをリストにして返す
    /// </summary>
    public UnitOrder[] GetOrderShopItems {
      get {
        // Built once per Setup. Entries take the master shopNumber as their sort key and the
        // player's ofs, and units with no user info are skipped.
        if(m_shopOrder == null) { // 格納はキャッシュする
          UserData _UD = SingletonMonoBehaviour<GlobalObjects>.Instance.UD;
          m_shopOrder = new UnitOrder[m_shopOrderCount];
          int _index = 0;
          this.Foreach(( _i,_x ) => {
            if(_x.shopNumber > 0) {
              Game.SaveData.UserUnitInfo uui = _UD.GetUnitInfo(_x.unitId);
              if(uui != null) {
                m_shopOrder[_index] = new UnitOrder();
                m_shopOrder[_index].unitId = _x.unitId;
                m_shopOrder[_index].order = _x.shopNumber;
                m_shopOrder[_index].ofs = uui.ofs;
                _index++;
              }
            }
          });
          // 昇順ソート
          Array.Sort(m_shopOrder, _OrderCompare);
        }
        return m_shopOrder;
      }        
    }

    /// <summary>
    /// （持っているものの）表示順序で参照をまとめたものをリストにして返す
    /// </summary>
    public UnitOrder[] GetOrderInventoryItems {
      get {
        UserData _UD = SingletonMonoBehaviour<GlobalObjects>.Instance.UD;
        // Rebuilt on every read, so changes to the player's own order values show up in the next
        // call.
        m_inventoryOrder = new UnitOrder[m_inventoryOrderCount];
        int _index = 0;
        this.Foreach(( _i,_x ) => {
          if(_x.stockNumber > 0) {
            Game.SaveData.UserUnitInfo uui = _UD.GetUnitInfo(_x.unitId);
            if(uui != null) {
              m_inventoryOrder[_index] = new UnitOrder();
              m_inventoryOrder[_index].unitId = _x.unitId;
              m_inventoryOrder[_index].order = uui.order;
              m_inventoryOrder[_index].ofs = uui.ofs;
              _index++;
            }
          }
        });
        // 昇順ソート
        Array.Sort(m_inventoryOrder, _OrderCompare);
        return m_inventoryOrder;
      }
    }
    /// <summary>
    /// ソート条件.
    /// </summary>
    private static int _OrderCompare(UnitOrder i_a, UnitOrder i_b) {
      // Sorts ascending by order and breaks ties by unit ID string. Orders 3 and 5 give -2, so the
      // first entry comes first; two entries with order 4 fall back to String.Compare on their
      // IDs.
      if ( i_a.order == i_b.order ) {
        return String.Compare( i_a.unitId, i_b.unitId ); 
      }
      return i_a.order - i_b.order;
    }

    /// <summary>
    /// 順序データ.
    /// </summary>
    public class UnitOrder {
      public string unitId;
      public int order;
      public int ofs;
    };
  }

  /// <summary>
  /// ユニットマスターリスト.
  /// </summary>
  public class UnitMasterList : Serialize.TableBase<string, AssetUnitMaster.Data, UnitMasterPair> {
    /// <summary>
    /// Each master row is stored under its own unitId through SetValue.
    /// </summary>
    public void Import(AssetUnitMaster i_unitMaster) {
      List<AssetUnitMaster.Data> list = i_unitMaster.GetList();
      list.ForEach(x => {
        SetValue(x.unitId, x);
      });
    }
  }

  /// <summary>
  /// ユニットマスターのペア.
  /// </summary>
  public class UnitMasterPair : Serialize.KeyAndValue<string, AssetUnitMaster.Data> {
  }
}
