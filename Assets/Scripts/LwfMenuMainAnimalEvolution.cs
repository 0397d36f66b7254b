/*
 * Drives the creature evolution LWF: a vertical list of candidate creatures plus a summary with up
 * to three result slots, a price and messages. OnPostLoad initialises the module, goes to the SHOW
 * label and hides the list indicator when there are few items. List and OnPostInitList bind each
 * row to PresentationMenuMainAnimalEvolutionListModel through ElementAt. Notify updates just the
 * selection icons of the one row a list-model change names.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

//
// いきものの進化LWFの制御スクリプト
//
public class LwfMenuMainAnimalEvolution : LwfList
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
		// Each call pairs an LWF movie name with a property name of the model returned by Get; the
		// three numbered result slots follow one pattern.
		base.UpdateView();
		var set = new SetTextMovieData<PresentationMenuMainAnimalEvolutionModel>(
			this, PresentationMenuMainAnimalEvolutionModel.Get);
		set.SetFrame("MenuMainAnimalEvolution_EvolutionButton_Frame", "EvolutionButton");
		set.SetVisible("MenuMainAnimalEvolution_Locked1_Toggle", "Locked1");
		set.SetVisible("MenuMainAnimalEvolution_Locked2_Toggle", "Locked2");
		set.SetVisible("MenuMainAnimalEvolution_Locked3_Toggle", "Locked3");
		set.SetFrame("MenuMainAnimalEvolution_Mc_Frame", "Mc");
		set.SetText("MenuMainAnimalEvolution_MessageText1_Text", "MessageText1", "MenuMainAnimalEvolution_MessageText1");
		set.SetText("MenuMainAnimalEvolution_MessageText2_Text", "MessageText2", "MenuMainAnimalEvolution_MessageText2");
		set.SetText("MenuMainAnimalEvolution_MessageText3_Text", "MessageText3", "MenuMainAnimalEvolution_MessageText3");
		set.SetDigitNum("MenuMainAnimalEvolution_Price_DigitNum", "Price");
		set.SetVisible("MenuMainAnimalEvolution_RarityStar1_Toggle", "RarityStar1");
		set.SetVisible("MenuMainAnimalEvolution_RarityStar2_Toggle", "RarityStar2");
		set.SetVisible("MenuMainAnimalEvolution_RarityStar3_Toggle", "RarityStar3");
		set.SetText("MenuMainAnimalEvolution_ResultAnimalName1_Text", "ResultAnimalName1", "MenuMainAnimalEvolution_ResultAnimalName1");
		set.SetText("MenuMainAnimalEvolution_ResultAnimalName2_Text", "ResultAnimalName2", "MenuMainAnimalEvolution_ResultAnimalName2");
		set.SetText("MenuMainAnimalEvolution_ResultAnimalName3_Text", "ResultAnimalName3", "MenuMainAnimalEvolution_ResultAnimalName3");
		set.SetDigitNum("MenuMainAnimalEvolution_ResultRarity1_DigitNum", "ResultRarity1");
		set.SetDigitNum("MenuMainAnimalEvolution_ResultRarity2_DigitNum", "ResultRarity2");
		set.SetDigitNum("MenuMainAnimalEvolution_ResultRarity3_DigitNum", "ResultRarity3");
		set.SetVisible("MenuMainAnimalEvolution_ResultStamp1_Toggle", "ResultStamp1");
		set.SetVisible("MenuMainAnimalEvolution_ResultStamp2_Toggle", "ResultStamp2");
		set.SetVisible("MenuMainAnimalEvolution_ResultStamp3_Toggle", "ResultStamp3");
		set.SetUIAnimal("MenuMainAnimalEvolution_ResultThumbnail1_Animal", "ResultThumbnail1");
		set.SetUIAnimal("MenuMainAnimalEvolution_ResultThumbnail2_Animal", "ResultThumbnail2");
		set.SetUIAnimal("MenuMainAnimalEvolution_ResultThumbnail3_Animal", "ResultThumbnail3");
	}

	// リスト表示を構築する
	public override void List(LWF.Movie pMovie, int pIndex)
	{
		// Binds the row movie pMovie to the list model at pIndex, fetched through ElementAt.
		base.List(pMovie, pIndex);
		var set = new SetListTextMovieData<PresentationMenuMainAnimalEvolutionListModel>(
			this, pMovie, pIndex, ElementAt);
		set.SetVisible("MenuMainAnimalEvolutionList_IconGrayout_Toggle", "IconGrayout");
		set.SetDigitNum("MenuMainAnimalEvolutionList_Rarity_DigitNum", "Rarity");
		set.SetVisible("MenuMainAnimalEvolutionList_SelectedIconGray_Toggle", "SelectedIconGray");
		set.SetVisible("MenuMainAnimalEvolutionList_SelectedIcon_Toggle", "SelectedIcon");
		set.SetUIAnimal("MenuMainAnimalEvolutionList_Thumbnail_Animal", "Thumbnail");
	}

	// リスト生成完了
	public override void OnPostInitList()
	{
		// Uses the same five bindings as List; keep the two sets of movie and property names in
		// step when adding a field.
		base.OnPostInitList();
		var set = new SetListInitTextMovieData<PresentationMenuMainAnimalEvolutionListModel>(
			this, ElementAt);
		set.SetVisible("MenuMainAnimalEvolutionList_IconGrayout_Toggle", "IconGrayout");
		set.SetDigitNum("MenuMainAnimalEvolutionList_Rarity_DigitNum", "Rarity");
		set.SetVisible("MenuMainAnimalEvolutionList_SelectedIconGray_Toggle", "SelectedIconGray");
		set.SetVisible("MenuMainAnimalEvolutionList_SelectedIcon_Toggle", "SelectedIcon");
		set.SetUIAnimal("MenuMainAnimalEvolutionList_Thumbnail_Animal", "Thumbnail");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]{
			typeof(PresentationMenuMainAnimalEvolutionModel),
			typeof(PresentationMenuMainAnimalEvolutionListModel)
		};
	}

	// リストの要素数を返す
	public override int ItemCount()
	{
		// The Count of the list model decides how many rows the list holds.
		return PresentationMenuMainAnimalEvolutionListModel.Count;
	}

	// スクロールの方向
	public override bool ScrollHorizontal()
	{
		// false keeps the list scrolling vertically.
		return false;
	}

	/// リスト表示のPresentationModelを要素数分作る
	public PresentationMenuMainAnimalEvolutionListModel ElementAt(int pIndex)
	{
		return PresentationMenuMainAnimalEvolutionListModel.ElementAt(pIndex, null, true);
	}

	//
	// リソースが確実に配置されたタイミングで呼ばれる通知
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Init returns the number of list items; with 5 items, 5 < 7, so the indicator is hidden,
		// while 7 or more keeps it.
		int num = new PresentationMenuMainAnimalEvolutionModule().Init(obj);
		if (this.lwf != null && this.lwf.rootMovie != null)
		{
			this.lwf.rootMovie.GotoLabel("SHOW");
			if (num < LwfMenuMainAnimalEvolution.SHORTAGE_LIMIT_NUM)
			{
				HideListIndicator();
			}
		}
		// Set even when the LWF or its root movie is missing, so the screen can be escaped after
		// loading.
		this.CanEscape = true;
		Jalsato.Ville.ClientCapability.AlignTopRight(this.lwf);
	}

	//
	// 通知
	//
	public override void Notify(object pObj)
	{
		var expectedObjectModel = (ModelNotifier)pObj;
		// Only the summary model goes to base.Notify; list-model notifications are handled below
		// without it.
		if (expectedObjectModel.ModelType == typeof(PresentationMenuMainAnimalEvolutionModel))
		{
			base.Notify(pObj);
		}

		// Everything after this concerns a single list item, whose index comes from the notifier's
		// first primary value.
		if(expectedObjectModel.ModelType != typeof(PresentationMenuMainAnimalEvolutionListModel) || this.lwf.rootMovie == null){
			return;
		}
		var list = this.lwf.rootMovie["List"];
		if(list == null){
			return;
		}
		// The index maps to movie names through GetRow and GetColumn, giving the path
		// List/RowR/ColumnC/Body; each missing step returns quietly and leaves the item as it is.
		int index = (int)expectedObjectModel.PrimaryValues[0];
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
		// A fresh model is read for the index; only the two selection toggles are refreshed, and
		// the other fields of the row stay as last drawn.
		var updatedModel = PresentationMenuMainAnimalEvolutionListModel.Get(index, true);
		SetMovieDelegate(item, "MenuMainAnimalEvolutionList_SelectedIcon_Toggle",
		    (LWF.Movie pMovie) => {
			pMovie.SetVisible(updatedModel.SelectedIcon);
		});
		SetMovieDelegate(item, "MenuMainAnimalEvolutionList_SelectedIconGray_Toggle",
		    (LWF.Movie pMovie) => {
			pMovie.SetVisible(updatedModel.SelectedIconGray);
		});
	}
}
