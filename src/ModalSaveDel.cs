/*
 * Confirmation modal. Button 1 sets Result 1, resets the save data and related game state, clears
 * every shadow and returns to SceneStart before closing. Button 2 sets Result 2 and just closes.
 */
using UnityEngine;
using Game;

public class ModalSaveDel : ModalBase {
    protected override void _OnStart()
    {
        base._OnStart();
    }
    
    public void OnButton1()
    {
        Result = 1;
        GO.UD.saveDelete();
        GO.UD.SetInitData();
        GO.UD.SaveVersion();
        GO.GC.GnmDataInit();
        SingletonMonoBehaviour<ShadowManager>.Instance.AllClear();
        GO.IsTitleDisp = false;
        GO.ChangeScene("SceneStart", null);
        base.OnClose();
    }
    public void OnButton2()
    {
        Result = 2;
        base.OnClose();
    }
}
