/*
 * Binds the gacha popup movie's back and close button toggles, loading frame and title frame to
 * PresentationPopupWindowGachaModel.
 */
using UnityEngine;
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfPopupWindowGacha : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		var p = new SetTextMovieData<PresentationPopupWindowGachaModel>(
			this, PresentationPopupWindowGachaModel.Get);
		p.SetVisible	("PopupWindowGacha_BackButton_Toggle", "BackButton");
		p.SetVisible	("PopupWindowGacha_CloseButton_Toggle", "CloseButton");
		p.SetFrame		("PopupWindowGacha_Loading_Frame", "Loading");
		p.SetFrame		("PopupWindowGacha_Title_Frame", "Title");
	}

	public override Type[] GetUsePresentationModels () {
		return new[] { typeof(PresentationPopupWindowGachaModel) };
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Passes the load argument on to the module, which initializes the presentation model that
		// UpdateView reads.
		new PresentationPopupWindowGachaModule().Init(obj);
	}
}
