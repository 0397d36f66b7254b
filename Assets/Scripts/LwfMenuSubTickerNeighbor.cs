/*
 * Top-left neighbor ticker overlay. It binds two frames and a message text to its model,
 * initialises the module with the load argument and aligns the LWF to the top-left corner.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubTickerNeighbor : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationMenuSubTickerNeighborModel>(this, PresentationMenuSubTickerNeighborModel.Get);
		view.SetFrame("MenuSubTickerNeighbor_Mc_Frame", "Mc");
		// SetText takes a third name besides the object and field pair, unlike SetFrame.
		view.SetText("MenuSubTickerNeighbor_MessageText_Text", "MessageText", "MenuSubTickerNeighbor_MessageText");
		view.SetFrame("MenuSubTickerNeighbor_Ticker_Frame", "Ticker");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubTickerNeighborModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		PresentationMenuSubTickerNeighborModule module = new PresentationMenuSubTickerNeighborModule();
		module.Init(obj);

		ClientCapability.AlignTopLeft(lwf);
	}
}
