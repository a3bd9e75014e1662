/*
 * Title screen: a touch plays the close animation and fades out, then marks the title shown,
 * enables swipe, builds the main menu, initializes data, starts the tutorial and destroys itself.
 */
using UnityEngine;

/// <summary>
/// タイトル画面
/// </summary>
public class Title : ObjectBase
{
	#region event

	// 開始
	protected override void	_OnStart()
	{
		base._OnStart();

		GO.GC.InitBgTexure();
	}

	// 画面タッチ
	public void OnClose()
	{
		// 閉じるアニメ
		Animator anim	=	GameExtention.GetFindChildAndComponent<Animator>(gameObject, "Contents");
		anim.SetBool("isTouch", true);

		// フェードアウト
		FadeOut(delegate()
		{
			GO.IsTitleDisp	=	true;
			GO.GC.IsSwipe	=	true;
			GO.GC.CreateMainMenu();
			GO.GC.init_GnmData();
			GO.GC.StartTutorial();

			// オブジェクトを破棄
			DestroyObject(gameObject);
		});
	}
	#endregion
}
