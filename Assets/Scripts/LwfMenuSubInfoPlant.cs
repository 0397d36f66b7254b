/*
 * Shows the info panel for one plant on the map: hour, minute and second digits, a magicberry
 * count with its button state, and a timer gauge. OnPostLoad takes the plant instance id, and
 * Notify switches to another plant when the active map element changes. Both go through
 * setupDefaultInfo, which initialises the module and starts two coroutines. One coroutine
 * refreshes the digits once a second and the other moves the gauge 48 times a second. Each loop
 * stops when the plant status reaches MAX or the LWF object is gone, then calls onEndCommand,
 * which resets the panel and stops every coroutine, including the other loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LWF;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubInfoPlant : LwfIntegration
{
	private const float TIMER_UPDATE_INTERVAL = 1.0f;
	/// <summary>
	/// 1/48 is about 0.0208 seconds between gauge updates, much finer than the one-second digit
	/// refresh.
	/// </summary>
	private const float GAUGE_UPDATE_INTERVAL = 1.0f / 48.0f;
	
	/// <summary>
	/// The coroutines read this on every pass rather than capturing it. It stays 0 if OnPostLoad
	/// receives null.
	/// </summary>
	private long mInstanceId ;
	
	public override void UpdateView()
	{
		base.UpdateView();
		
		// Each call binds an LWF object name to a field of the model returned by Get. SetText also
		// takes a third name.
		var view = new SetTextMovieData<PresentationMenuSubInfoPlantModel>(this, PresentationMenuSubInfoPlantModel.Get);
		view.SetFrame("MenuSubInfoPlant_AnimalIcon_Frame", "AnimalIcon");
		view.SetFrame("MenuSubInfoPlant_MagicberryButton_Frame", "MagicberryButton");
		view.SetDigitNum("MenuSubInfoPlant_Magicberry_DigitNum", "Magicberry");
		view.SetFrame("MenuSubInfoPlant_Mc_Frame", "Mc");
		view.SetFrame("MenuSubInfoPlant_Stamp_Frame", "Stamp");
		view.SetUIPlant("MenuSubInfoPlant_Thumbnail_Plant", "Thumbnail");
		view.SetDigitNum("MenuSubInfoPlant_TimeHour_DigitNum", "TimeHour");
		view.SetDigitNum("MenuSubInfoPlant_TimeMinute_DigitNum", "TimeMinute");
		view.SetDigitNum("MenuSubInfoPlant_TimeSecond_DigitNum", "TimeSecond");
		view.SetText("MenuSubInfoPlant_Title_Text", "Title", "MenuSubInfoPlant_Title");
		view.SetFrame("MenuSubInfoPlant_TutorialArrow1_Frame", "TutorialArrow1");
		view.SetFrame("MenuSubInfoPlant_TutorialFrame1_Frame", "TutorialFrame1");
		view.SetFrame("MenuSubInfoPlant_Window_Frame", "Window");
	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubInfoPlantModel) };
	}
	
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		if(obj != null)
		{
			// obj must be a boxed long, because a boxed int would throw InvalidCastException on
			// unboxing. With null nothing is set up and no timers run.
			mInstanceId = (long)obj;
			setupDefaultInfo(true);
		}
		
		ClientCapability.AlignBottom(lwf);
	}
	
	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		
		ModelNotifier notifier = (ModelNotifier)pObj;
		// Only active-map-element notifications matter, and only for a plant other than the one
		// shown, so repeated notifications for the same plant do not restart the timers.
		if( notifier.ModelType == typeof(PresentationActiveMapElementModel) ){
			PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(true);
			if( model.Type == (int) MasterObjectTypeModel.ObjectType.PLANT && model.InstanceId != mInstanceId ){
				mInstanceId = model.InstanceId;
				setupDefaultInfo(false);
			}
		}
	}
	
	private void setupDefaultInfo(bool isFirst)
	{
		PlantConfirmModule module = new PlantConfirmModule();
		PresentationMenuSubInfoPlantModule temp = new PresentationMenuSubInfoPlantModule();
		
		temp.Init(mInstanceId, isFirst);
		
		// On a switch the previous plant's loops are still running, so they are stopped first;
		// otherwise two copies of each loop would update the same objects.
		if(!isFirst){
			StopAllCoroutines();
		}
		
		PlantConfirmModule.PLANT_STATUS status = module.GetPlantStatus(mInstanceId);
		// A plant already at MAX gets frame 100 on the timer gauge and no coroutines.
		if(status != PlantConfirmModule.PLANT_STATUS.MAX)
		{
			// The coroutines are started by name string, so renaming either method must be matched
			// here, and StopAllCoroutines is what ends them.
			StartCoroutine("updateTimerNumber");
			StartCoroutine("updateTimerGauge");
		}
		else
		{
			setGauge(100);
			return;
		}
	}
	
	private void onEndCommand()
	{
		setGauge(100);
		// Zeroes all four digit fields and sets the button label to DISABLED. StopAllCoroutines
		// also ends whichever loop did not call this.
		setProgress(0, 0, 0, 0, "DISABLED");
		StopAllCoroutines();
	}
	
	private bool setGauge(int gauge)
	{
		// Returns false when there is no LWF object, which the coroutines treat as the signal to
		// leave their loops.
		if( lwf != null ){
			LwfMovieUtility.SetMovieDelegate(this, "MenuSubInfoPlant_Timer", delegate (Movie pMovie){
				pMovie.GotoFrame(gauge);
			});
			return true;
		}
		return false;
	}
	
	private bool setProgress(int hour, int minute, int second, int magicberry, string magicberryButton)
	{
		if( lwf != null ){
			// Each number is drawn with zero blank digits and right alignment.
			LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoPlant_TimeHour_DigitNum", hour ,
				DigitNum.BlankDigitType.Zero , 10 , DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoPlant_TimeMinute_DigitNum", minute ,
				DigitNum.BlankDigitType.Zero , 10 , DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoPlant_TimeSecond_DigitNum", second ,
				DigitNum.BlankDigitType.Zero , 10 , DigitNum.AlignType.RIGHT);
			LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoPlant_Magicberry_DigitNum", magicberry ,
				DigitNum.BlankDigitType.Zero , 10 , DigitNum.AlignType.RIGHT);
			
			LwfMovieUtility.SetMovieDelegate(this, "MenuSubInfoPlant_MagicberryButton_Frame", delegate (Movie pMovie){
				pMovie.GotoLabel(magicberryButton);
			});
			return true;
		}
		return false;
	}
	
	private IEnumerator updateTimerNumber( )
	{
		PlantConfirmModule module = new PlantConfirmModule();
		PresentationMenuSubInfoPlantModule temp = new PresentationMenuSubInfoPlantModule();
		// The status is re-checked before every pass.
		while(module.GetPlantStatus(mInstanceId) != PlantConfirmModule.PLANT_STATUS.MAX){
			temp.UpdateTimer(mInstanceId);
			PresentationMenuSubInfoPlantModel model = PresentationMenuSubInfoPlantModel.Get(true);
			
			// The model is re-fetched after UpdateTimer, so each tick draws fresh values.
			if(!setProgress(model.TimeHour.DisplayNumber, model.TimeMinute.DisplayNumber,
				model.TimeSecond.DisplayNumber, model.Magicberry, model.MagicberryButton))
			{
				break;
			}
			yield return new WaitForSeconds(TIMER_UPDATE_INTERVAL);
		}
		onEndCommand();
	}
	
	private IEnumerator updateTimerGauge( )
	{
		PlantConfirmModule module = new PlantConfirmModule();
		while(module.GetPlantStatus(mInstanceId) != PlantConfirmModule.PLANT_STATUS.MAX){
			
			// GetProgress supplies the frame number for the gauge movie directly.
			if(!setGauge(module.GetProgress(mInstanceId))){
				break;
			}
			
			yield return new WaitForSeconds(GAUGE_UPDATE_INTERVAL);
		}
		onEndCommand();
		
	}

}
