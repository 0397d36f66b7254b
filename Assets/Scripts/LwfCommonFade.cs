/// <summary>
/// Fade overlay view. UpdateView binds the fade model's Fade value to "CommonFade_Fade_Frame".
/// OnPostLoad initialises the fade module with the load data after the base handling. Init selects
/// combined-mesh rendering before base initialisation runs.
/// </summary>
public class LwfCommonFade : LwfIntegration {
	public LwfCommonFade() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonFadeModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonFadeModel>(
			this, Jalsato.Service.Eden.PresentationCommonFadeModel.Get
		);
		data.SetFrame("CommonFade_Fade_Frame", "Fade");
	}

	public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationCommonFadeModel),
		};
	}
	
    public override void OnPostLoad(object obj) {
        base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationCommonFadeModule().Init(obj);
    }

	public override void Init(Jalsato.Ville.Database db, string lwfPath, object pData, System.Action pOnEnterFrameCallback) {
		lwfRenderType = LwfIntegration.LWF_RENDER_TYPE.COMBINED_MESH;
		base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
	}
}
