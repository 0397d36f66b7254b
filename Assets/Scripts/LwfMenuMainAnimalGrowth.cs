/*
 * Drives the creature growth LWF: a vertical list of creatures to pick, plus a single result
 * thumbnail, rarity, price and messages. Its flow matches the evolution screen. OnPostLoad
 * initialises the module and hides the list indicator below seven items. List and OnPostInitList
 * bind rows through ElementAt, and Notify refreshes the selection icon of one changed row.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

//
// いきものの成長LWFの制御スクリプト
//
public class LwfMenuMainAnimalGrowth : LwfList
{
	// リストのスクロール挙動を変えるため、表示要素数を定義
	// 表示要素数に応じて、ヘルプシールの表示を制御するので、
	// リストの挙動を直して表示要素数の変更を行う場合は、このフィールドの値も変更すること。
	private const int SHORTAGE_LIMIT_NUM = 7;

	//
	// 表示更新
	//
	public override void UpdateView()
	{
		base.UpdateView();
		var set = new SetTextMovieData<PresentationMenuMainAnimalGrowthModel>(
			this, PresentationMenuMainAnimalGrowthModel.Get);
		set.SetFrame("MenuMainAnimalGrowth_GrowthButton_Frame", "GrowthButton");
		set.SetFrame("MenuMainAnimalGrowth_Mc_Frame", "Mc");
		set.SetText("MenuMainAnimalGrowth_MessageText1_Text", "MessageText1", "MenuMainAnimalGrowth_MessageText1");
		set.SetText("MenuMainAnimalGrowth_MessageText2_Text", "MessageText2", "MenuMainAnimalGrowth_MessageText2");
		set.SetText("MenuMainAnimalGrowth_MessageText3_Text", "MessageText3", "MenuMainAnimalGrowth_MessageText3");
		set.SetDigitNum("MenuMainAnimalGrowth_Price_DigitNum", "Price");
		set.SetDigitNum("MenuMainAnimalGrowth_ResultRarity_DigitNum", "ResultRarity");
		set.SetUIAnimal("MenuMainAnimalGrowth_ResultThumbnail_Animal", "ResultThumbnail");
	}

	// リスト表示を構築する
	public override void List(LWF.Movie pMovie, int pIndex)
	{
		// Binds the row movie to the list model at pIndex; these bindings must stay the same as in
		// OnPostInitList.
		base.List(pMovie, pIndex);
		var set = new SetListTextMovieData<PresentationMenuMainAnimalGrowthListModel>(
			this, pMovie, pIndex, ElementAt);
		set.SetDigitNum("MenuMainAnimalGrowthList_Rarity_DigitNum", "Rarity");
		set.SetVisible("MenuMainAnimalGrowthList_SelectedIcon_Toggle", "SelectedIcon");
		set.SetUIAnimal("MenuMainAnimalGrowthList_Thumbnail_Animal", "Thumbnail");
	}

	// リスト生成完了
	public override void OnPostInitList()
	{
		base.OnPostInitList();
		var set = new SetListInitTextMovieData<PresentationMenuMainAnimalGrowthListModel>(
			this, ElementAt);
		set.SetDigitNum("MenuMainAnimalGrowthList_Rarity_DigitNum", "Rarity");
		set.SetVisible("MenuMainAnimalGrowthList_SelectedIcon_Toggle", "SelectedIcon");
		set.SetUIAnimal("MenuMainAnimalGrowthList_Thumbnail_Animal", "Thumbnail");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]{
			typeof(PresentationMenuMainAnimalGrowthModel),
			typeof(PresentationMenuMainAnimalGrowthListModel)
		};
	}

	// リストの要素数を返す
	public override int ItemCount()
	{
		// The row count comes straight from the list model's Count.
		return PresentationMenuMainAnimalGrowthListModel.Count;
	}

	// スクロールの方向
	public override bool ScrollHorizontal()
	{
		// false selects vertical scrolling.
		return false;
	}

	/// リスト表示のPresentationModelを要素数分作る
	public PresentationMenuMainAnimalGrowthListModel ElementAt(int pIndex)
	{
		return PresentationMenuMainAnimalGrowthListModel.ElementAt(pIndex, null, true);
	}

	//
	// リソースが確実に配置されたタイミングで呼ばれる通知
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Init returns the item count; 6 items hide the list indicator, while 7 or more keep it.
		int num = new PresentationMenuMainAnimalGrowthModule().Init(obj);
		if (this.lwf != null && this.lwf.rootMovie != null)
		{
			this.lwf.rootMovie.GotoLabel("SHOW");
			if (num < LwfMenuMainAnimalGrowth.SHORTAGE_LIMIT_NUM)
			{
				HideListIndicator();
			}
		}
		// Set whether or not the root movie exists.
		this.CanEscape = true;
		Jalsato.Ville.ClientCapability.AlignTopRight(this.lwf);
	}

	//
	// 通知
	//
	public override void Notify(object pObj)
	{
		// Unlike the evolution screen, every notification reaches base.Notify before the list
		// check.
		base.Notify(pObj);
		var expectedObjectModel = (ModelNotifier)pObj;
		// Only list-model changes go further, and only while the root movie exists.
		if(expectedObjectModel.ModelType != typeof(PresentationMenuMainAnimalGrowthListModel) || this.lwf.rootMovie == null){
			return;
		}
		var list = this.lwf.rootMovie["List"];
		if(list == null){
			return;
		}
		int index = (int)expectedObjectModel.PrimaryValues[0];
		// Row and column names come from GetRow and GetColumn of the notified index; a row or
		// column that is not present returns without change.
		string rowString = "Row" + GetRow(index).ToString();
		var row = list[rowString];
		if(row == null){
			return;
		}
		string columnString = "Column" + GetColumn(index).ToString();
		var column = row[columnString];
		if(column == null){
			return;
		}
		var item = column["Body"];
		if(item == null){
			return;
		}
		// Only SelectedIcon is refreshed; rarity and thumbnail keep their last drawn state.
		var updatedModel = PresentationMenuMainAnimalGrowthListModel.Get(index, true);
		SetMovieDelegate(item, "MenuMainAnimalGrowthList_SelectedIcon_Toggle",
		    (LWF.Movie pMovie) => {
			pMovie.SetVisible(updatedModel.SelectedIcon);
		});
	}
}
