/// <summary>
/// Screen transition view. Its "CommonTransition_Mc_Frame" follows the transition model's Mc value,
/// and it renders as a combined mesh. CloseEnd writes "CLOSE_END" into the model's Mc, saves the
/// model, and then asks ViewEngine to run the pending close action. OpenEnd asks ViewEngine to
/// remove the transition view. Both methods ignore their argument.
/// </summary>
public class LwfCommonTransition : LwfIntegration {
	public LwfCommonTransition() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonTransitionModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonTransitionModel>(
			this, Jalsato.Service.Eden.PresentationCommonTransitionModel.Get
		);
		data.SetFrame("CommonTransition_Mc_Frame", "Mc");
	}

	public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationCommonTransitionModel),
		};
	}
	
    public override void OnPostLoad(object obj) {
        base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationCommonTransitionModule().Init(obj);
    }

	public void CloseEnd(object obj) {
		Jalsato.Service.Eden.PresentationCommonTransitionModel model = Jalsato.Service.Eden.PresentationCommonTransitionModel.Get();
		model.Mc = "CLOSE_END";
		model.Save();
		
		ViewEngine.GetInstance().ExecTransitionCloseAction();
	}

	public void OpenEnd(object obj) {
		ViewEngine.GetInstance().RemoveTransitionView();
	}

	public override void Init(Jalsato.Ville.Database db, string lwfPath, object pData, System.Action pOnEnterFrameCallback) {
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
	}
}
