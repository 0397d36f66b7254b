/*
 * Fills the popup window's presentation model from an LwfPopupWindow.Data passed in as object,
 * then saves the model once at the end. The shared message and background go to every size
 * variant, and numeric values become left-aligned DigitNum fields. The BackgroundType string
 * decides which extra blocks run: the five max-sale types add a sale price and percentage,
 * FOLLOW_AFTER_MINIGAME adds follow-animal level and rarity, and GET_ITEM and CHARM add thumbnails
 * and charm counts. Tutorial arrow and button states depend on whether tutorial 6 is running.
 */
using System;
using Jalsato.Ville;

/// <summary>
/// [PopupWindow] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [Popup/Window] Moudle
	/// </summary>
	public class PresentationPopupWindowModule : Module
	{
		public PresentationPopupWindowModule () {}

		/// <summary>
		/// Init
		/// </summary>
		public void Init (object pData)
		{
			PresentationPopupWindowModel model = PresentationPopupWindowModel.Get ();
			// The cast throws InvalidCastException if pData holds any other type.
			LwfPopupWindow.Data _data = (LwfPopupWindow.Data)pData;

			model.Mc = _data.WindowType;
			model.Window = _data.Label;

			// The same message goes to all five size variants; only the M and ML variants get
			// extra lines, and only ML gets Message4.
			model.MessageL = model.MessageML = model.MessageM = model.MessageS = model.MessageSS = _data.Message;
			model.MessageM2  = _data.Message2;
			model.MessageM3  = _data.Message3;
			model.MessageML2 = _data.Message2;
			model.MessageML3 = _data.Message3;
			model.MessageML4 = _data.Message4;

			model.BgL = model.BgML = model.BgM = model.BgS = model.BgSS = _data.BackgroundType;

			model.Magicberry1 = new DigitNum( _data.Value1, 4, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );
			model.Magicberry2 = new DigitNum( _data.Value2, 4, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );

			// Value3 gets six digit places, where Value1 and Value2 get four.
			model.Magicberry3 = new DigitNum( _data.Value3, 6, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );
			// BackgroundType is a string, so it is compared with each enum member's name through
			// ToString().
			if( _data.BackgroundType == LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ANIMAL_MAX_SALE.ToString ()
			 || _data.BackgroundType == LwfPopupWindow.BackgroundType.MAGICBERRY_TO_HOUSE_MAX_SALE.ToString ()
			 || _data.BackgroundType == LwfPopupWindow.BackgroundType.MAGICBERRY_TO_ITEM_MAX_SALE.ToString ()
			 || _data.BackgroundType == LwfPopupWindow.BackgroundType.MAGICBERRY_TO_PLANT_MAX_SALE.ToString ()
			 || _data.BackgroundType == LwfPopupWindow.BackgroundType.MAGICBERRY_TO_BREEDING_MAX_SALE.ToString () ) 
			{
				model.Magicberry4 = new DigitNum( _data.Value4, 4, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT );
				int value1 = _data.Value4;
				int value2 = _data.Value1;
				// Percent off from the regular price Value1 down to the sale price Value4,
				// floored: Value1 = 200 and Value4 = 150 give (200 - 150) / 200 * 100 = 25.
				int percent = (int)Math.Floor( (float)(value2 - value1) / (float)value2 * 100 );
				model.SalePercent = new DigitNum(percent, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
				model.SaleTitle = _data.Message4;
			}

			// Thumbnails are cleared before the type-specific blocks, so only the block matching
			// this BackgroundType can set one.
			model.ThumbnailAnimalFollow = null;
			model.ThumbnailDecoration = null;
			model.ThumbnailImage = null;
			model.ThumbnailPlant = null;
			model.ThumbnailCharm1 = null;
			model.ThumbnailCharm2 = null;

			if (_data.BackgroundType == LwfPopupWindow.BackgroundType.FOLLOW_AFTER_MINIGAME.ToString ()) 
			{
				model.LevelFollow = new DigitNum (_data.Level, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				model.RarityFollow = _data.Rarity;
				model.ThumbnailAnimalFollow = _data.UiAnimalData;
			}

			if (_data.BackgroundType == LwfPopupWindow.BackgroundType.GET_ITEM.ToString ()) 
			{
				object thumbnailData = _data.ThumbnailData;
				// GetType() == typeof(...) matches the exact type only, so an instance of a
				// subclass sets no thumbnail.
				if (thumbnailData != null && thumbnailData.GetType () == typeof(UIPlantData)) 
				{
					model.ThumbnailPlant = (UIPlantData)thumbnailData;
				}
				if (thumbnailData != null && thumbnailData.GetType () == typeof(UIDecorationData)) 
				{
					model.ThumbnailDecoration = (UIDecorationData)thumbnailData;
				}
				if (thumbnailData != null && thumbnailData.GetType () == typeof(UIEdenImageData)) 
				{
					model.ThumbnailImage = (UIEdenImageData)thumbnailData;	
				}
			}

			if (_data.BackgroundType == LwfPopupWindow.BackgroundType.CHARM.ToString ()) 
			{
				object thumbnailCharm1 = _data.ThumbnailCharm1;
				if (thumbnailCharm1 != null &&thumbnailCharm1.GetType () == typeof(UIEdenImageData)) 
				{
					model.ThumbnailCharm1 = (UIEdenImageData)thumbnailCharm1;
				}
				object thumbnailCharm2 = _data.ThumbnailCharm2;
				if (thumbnailCharm2 != null &&thumbnailCharm2.GetType () == typeof(UIEdenImageData)) 
				{
					model.ThumbnailCharm2 = (UIEdenImageData)thumbnailCharm2;
				}

				// A negative count leaves the count field unassigned, so no number is built for
				// it.
				if (_data.CharmCount1 >= 0) 
				{
					model.CharmCount1 = new DigitNum (_data.CharmCount1, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				}
				if (_data.CharmCount2 >= 0) 
				{
					model.CharmCount2 = new DigitNum (_data.CharmCount2, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				}
			}

			// While tutorial 6 is running, the arrow is set to bounce and the button is shown;
			// otherwise both are hidden.
			if ( TutorialEngine.GetInstance().IsBusy && TutorialEngine.GetInstance().Id == 6 ) {
				model.TutorialArrow1 = "BOUND";
				model.TutorialButton1 = "SHOW";
			} else {
				model.TutorialArrow1 = "HIDDEN";
				model.TutorialButton1 = "HIDE";
			}

			model.Save ();
		}
	}
}
