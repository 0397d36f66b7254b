/*
 * Fills the neighbour menu's button frames from its model. On load it initialises the module with
 * an int argument and aligns the movie bottom-right.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainNeighbor : LwfIntegration {
	public override void UpdateView()
	{
		base.UpdateView();
		var setMovieData = new SetTextMovieData<PresentationMenuMainNeighborModel>(
			this, 
			PresentationMenuMainNeighborModel.Get);
		setMovieData
			.SetFrame("MenuMainNeighbor_CancelFollowButton_Frame", "CancelFollowButton")
			.SetFrame("MenuMainNeighbor_FollowButton_Frame", "FollowButton")
			.SetFrame("MenuMainNeighbor_Mc_Frame", "Mc")
			.SetFrame("MenuMainNeighbor_MineButton_Frame", "MineButton")
			.SetFrame("MenuMainNeighbor_NeighborIslandButton_Frame", "NeighborIslandButton")
			.SetFrame("MenuMainNeighbor_NeighborNextButton_Frame", "NeighborNextButton")
			.SetFrame("MenuMainNeighbor_RankingButton_Frame", "RankingButton");
	}
	
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainNeighborModel)
		};
	}
	
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		var presentation = new PresentationMenuMainNeighborModule ();
		// obj must be a boxed int. Null or any other type throws when it is unboxed.
		presentation.Init ((int)obj);
		CanEscape = true;
		ClientCapability.AlignBottomRight(lwf);
	}
}
