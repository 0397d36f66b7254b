/// <summary>
/// Loading indicator view whose "CommonLoading_Mc_Frame" follows the loading model's Mc value.
/// After the base load and module setup, it looks up the prepared "Black" view. It aligns this LWF
/// top-right only when that view exists, is loaded and its root movie is hidden; otherwise it
/// leaves the position alone.
/// </summary>
public class LwfCommonLoading : LwfIntegration {
	public LwfCommonLoading() {
	}

    public override void UpdateView()
    {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonLoadingModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationCommonLoadingModel>(
			this, Jalsato.Service.Eden.PresentationCommonLoadingModel.Get
		);
		data.SetFrame("CommonLoading_Mc_Frame", "Mc");
    }
    public override System.Type[] GetUsePresentationModels() {
        return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationCommonLoadingModel),
        };
    }
	
    public override void OnPostLoad(object obj) {
        base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationCommonLoadingModule().Init(obj);
		
		LwfIntegration black = ViewEngine.GetInstance().FindPreparedView("Black");
		if (black != null && black.lwf != null && black.lwf.rootMovie != null && black.lwf.rootMovie.visible == false) {
			Jalsato.Ville.ClientCapability.AlignTopRight(lwf);
		}
    }
}
