/// <summary>
/// Black mask view. UpdateView binds the black model's Mask value to "Black_Mask_Frame".
/// GetUsePresentationModels names that model as the only one this view uses. After the base load
/// handling, OnPostLoad initialises the black module with the load data.
/// </summary>
public class LwfBlack : LwfIntegration {
	public LwfBlack() {
	}

	public override void UpdateView() {
		base.UpdateView();
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationBlackModel> data = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationBlackModel>(
			this, Jalsato.Service.Eden.PresentationBlackModel.Get
		);
		data.SetFrame("Black_Mask_Frame", "Mask");
	}
	public override System.Type[] GetUsePresentationModels() {
		return new System.Type[]{
			typeof(Jalsato.Service.Eden.PresentationBlackModel),
		};
	}

	public override void OnPostLoad(object obj) {
		base.OnPostLoad(obj);
		new Jalsato.Service.Eden.PresentationBlackModule().Init(obj);
	}
}
