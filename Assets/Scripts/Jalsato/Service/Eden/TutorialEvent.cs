/*
 * Lists the events a tutorial can receive; no member sets a value, so each takes its position
 * counting up from 0.
 */
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// チュートリアルに届くイベント
	/// 名前の "_" を "." にした文字列がビューのコマンド名（"ビュー名.イベント名"）と比べられるので、名前はそのまま使う
	/// </summary>
	public enum TutorialEvent
	{
		/// <summary>
		/// Inserting or reordering members shifts every later value. Names are matched as text, so
		/// MapConfirmNormal_OkPress becomes MapConfirmNormal.OkPress, and renaming a member breaks
		/// that match.
		/// </summary>
		CommandEngine_Execute,
		TutorialEngine_Timer,
		Message_Press,
		Message_ShowStop,
		Message_HideStop,
		Island_Loaded,
		IslandLoad_Completed,
		UserLoad_Completed,
		Assetdownload_Completed,
		Animal_Start,
		Animal_End,
		Animal_UIShowAfterThrowEnd,
		AnimalIcon_Press,
		Effect_GrowthComplete,
		Effect_FertilizerComplete,
		Effect_Harvest,
		MapConfirmNormal_OkPress,
		MapConfirmNormal_CancelPress,
		MapInteraction_Activate,
		MapInteraction_Drag,
		PlantDrag_Move,
		MenuMainMenu_ShopPress,
		MenuMainPlant_HarvestPress,
		MenuMainTop_MenuPress,
		MenuSubInfoPlant_MagicberryPress,
		MenuSubQuestTop_Done,
		MenuSubQuestTop_QuestPress,
		WindowMenuQuest_BackPress,
		WindowMessagePresent_OkPress,
		WindowAnimalEncounter_GetSuccessClosePress,
		WindowAnimalEncounter_ShowRarity,
		WindowAnimalEncounter_ThrowPress,
		MenuMainShopPlant_HitEvent,
		MenuSubInfoPlant_UpdateByTime,
		/// <summary>
		/// PutObject, QuestNotification and ResetNotification have no underscore, so their text has
		/// no dot and does not take the view-name.event-name form.
		/// </summary>
		PutObject,
		QuestNotification,
		ResetNotification,
		WindowAnimalEncounter_ShowAnimalEnd,
		WindowAnimalEncounter_HeartsShowEnd,
		WindowAnimalEncounter_EscapeEnd,
		WindowAnimalEncounter_UIShowAfterThrowEnd,
		WindowMessageUserLevelupunlock_UnlockFinish,
	}
}
