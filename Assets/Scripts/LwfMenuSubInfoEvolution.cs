/*
 * Evolution info panel for one breeding instance, anchored to the bottom edge. While the breeding
 * step is not BORN, setupDefaultInfo starts two coroutines. One refreshes the countdown digits and
 * the magicberry button once a second, and the other moves the gauge movie about 48 times a
 * second. Both loops re-read mInstanceId on each pass and end in onEndCommand, which draws the
 * finished state and stops every coroutine. Notify switches to another breeding instance through
 * the same setup path.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubInfoEvolution : LwfIntegration
{ 
    private const float TIMER_UPDATE_INTERVAL = 1.0f;
    /// <summary>
    /// About 48 gauge steps per second, so the gauge moves smoothly while the digits change once a
    /// second.
    /// </summary>
    private const float GAUGE_UPDATE_INTERVAL = 0.020833334f;

    /// <summary>
    /// Read on every coroutine pass, so changing it redirects loops that are already running.
    /// </summary>
    private long mInstanceId;

    public LwfMenuSubInfoEvolution()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuSubInfoEvolutionModel>(this, new SetTextMovieData<PresentationMenuSubInfoEvolutionModel>.GetFunc(PresentationMenuSubInfoEvolutionModel.Get))
            .SetText("MenuSubInfoEvolution_Growth_Text", "Growth", "MenuSubInfoEvolution_Growth")
            .SetVisible("MenuSubInfoEvolution_Locked_Toggle", "Locked")
            .SetFrame("MenuSubInfoEvolution_MagicberryButton_Frame", "MagicberryButton")
            .SetDigitNum("MenuSubInfoEvolution_Magicberry_DigitNum", "Magicberry")
            .SetFrame("MenuSubInfoEvolution_Mc_Frame", "Mc")
            .SetDigitNum("MenuSubInfoEvolution_Rarity_DigitNum", "Rarity")
            .SetFrame("MenuSubInfoEvolution_Stamp_Frame", "Stamp")
            .SetUIAnimal("MenuSubInfoEvolution_Thumbnail_Animal", "Thumbnail")
            .SetDigitNum("MenuSubInfoEvolution_TimeHour_DigitNum", "TimeHour")
            .SetDigitNum("MenuSubInfoEvolution_TimeMinute_DigitNum", "TimeMinute")
            .SetDigitNum("MenuSubInfoEvolution_TimeSecond_DigitNum", "TimeSecond")
            .SetText("MenuSubInfoEvolution_Title_Text", "Title", "MenuSubInfoEvolution_Title")
            .SetFrame("MenuSubInfoEvolution_Window_Frame", "Window");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubInfoEvolutionModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        if (obj != null)
        {
            // obj must be a boxed long; without it mInstanceId keeps its previous value and no
            // setup or coroutine runs.
            mInstanceId = (long)obj;
            setupDefaultInfo(true);
        }
        // 下アンカー
        ClientCapability.AlignBottom(lwf);
    }

    public override void Notify(object pObj)
    {
        base.Notify(pObj);        
        var notifier = (ModelNotifier)pObj;        
        // 管理枠を変更
        if (notifier.ModelType == typeof(PresentationActiveMapElementModel))
        {
            var model = PresentationActiveMapElementModel.Get(true);
            // Only a BREEDING element with a new id triggers setup; isFirst false makes
            // setupDefaultInfo stop the running loops first.
            if (model.Type == (int)MasterObjectTypeModel.ObjectType.BREEDING
                && model.InstanceId != mInstanceId)
            {
                mInstanceId = model.InstanceId;
                setupDefaultInfo(false);
            }
        }
    }

    private void setupDefaultInfo(bool isFirst)
    {
        new PresentationMenuSubInfoEvolutionModule().Init(mInstanceId, isFirst);
        // Stopping here keeps a second pair of loops from running beside the first; because every
        // loop reads mInstanceId, both pairs would otherwise track the new instance.
        if (!isFirst)
        {
             StopAllCoroutines();
        }

        if (UserBreedingModel.Get(mInstanceId, true).Step != (int)UserBreedingModel.StepType.BORN)
        {
            // Unity starts these coroutines by method name, so renaming updateTimerNumber or
            // updateTimerGauge means changing these strings too.
            StartCoroutine("updateTimerNumber");
            StartCoroutine("updateTimerGauge");
        }
        // 進化完了
        else
        {
            // An instance that is already born gets a full gauge and no loops.
            setGauge(100);
        }
    }

    private void onEndCommand()
    {
        // Runs when either loop ends, and its StopAllCoroutines ends the other loop too. The final
        // state is gauge frame 100, all digits 0 and the magicberry button on its DISABLED label.
        setGauge(100);
        setProgress(0, 0, 0, 0, "DISABLED");
        StopAllCoroutines();
    }

    private bool setGauge(int gauge)
    {
        // Returns false when there is no movie, which both loops treat as a reason to stop; the
        // gauge value is used directly as the frame to go to.
        if (lwf != null)
        {
            LwfMovieUtility.SetMovieDelegate(this, "MenuSubInfoEvolution_Timer", pMovie => pMovie.GotoFrame(gauge));
            return true;
        }
        return false;
    }

    private bool setProgress(int hour, int minute, int second, int magicberry, string magicberryButton)
    {
        if (lwf != null)
        {
            LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoEvolution_TimeHour_DigitNum", hour, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
            LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoEvolution_TimeMinute_DigitNum", minute, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
            LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoEvolution_TimeSecond_DigitNum", second, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
            LwfMovieUtility.SetDigitNumObject(this, "MenuSubInfoEvolution_Magicberry_DigitNum", magicberry, DigitNum.BlankDigitType.Zero, 10, DigitNum.AlignType.RIGHT);
            LwfMovieUtility.SetMovieDelegate(this, "MenuSubInfoEvolution_MagicberryButton_Frame", pMovie => pMovie.GotoLabel(magicberryButton));
            return true;
        }
        return false;
    }

    private System.Collections.IEnumerator updateTimerNumber()
    {        
        var tPresentationModule = new PresentationMenuSubInfoEvolutionModule();
        // 進化完了するまで更新
        while (UserBreedingModel.Get(mInstanceId, true).Step != (int)UserBreedingModel.StepType.BORN)
        {
            tPresentationModule.UpdateTimer(mInstanceId);
            var tModel = PresentationMenuSubInfoEvolutionModel.Get(true);
            if(!setProgress(tModel.TimeHour.DisplayNumber, tModel.TimeMinute.DisplayNumber, tModel.TimeSecond.DisplayNumber, tModel.Magicberry, tModel.MagicberryButton)){
                break;
            }
            yield return new WaitForSeconds(TIMER_UPDATE_INTERVAL);
        }
        onEndCommand();
    }

    private System.Collections.IEnumerator updateTimerGauge()
    {        
        // 進化完了するまで更新        
        while (UserBreedingModel.Get(mInstanceId, true).Step != (int)UserBreedingModel.StepType.BORN)
        {
            // GetProgress is used as the gauge frame on each pass, and a false from setGauge
            // breaks out to onEndCommand.
            if (!setGauge(new AnimalBreedingModule().GetProgress(mInstanceId)))
            {
                break;
            }
            yield return new WaitForSeconds(GAUGE_UPDATE_INTERVAL);
        }
        onEndCommand();
    }
}
