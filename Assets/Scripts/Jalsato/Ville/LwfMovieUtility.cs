/*
 * Helpers for LWF-driven UI: they run a callback on a named movie either immediately or once it
 * appears, write text fields with "<\n>" markers turned into newlines, build thumbnail components,
 * and drive digit counters. Each thumbnail kind has a single and a list wrapper that build a
 * GameObject name and hand it to a Common method. The Common method creates the component, calls
 * Init and registers through AddAction a closure that fits the component into its frame using
 * GetThumbnailParams. GetThumbnailParams relies on LwfProgramObjectUtility for program-object
 * sizes and the image's Translate.
 */
using System;
using System.Collections;
using LWF;
using UnityEngine;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
	public class LwfMovieUtility
	{
		/// <summary>
		/// Returning true keeps IntervalCallBack looping, and false ends it.
		/// </summary>
		public delegate bool UpdateAction();

		private static Action<Movie> sPassDelegate = null;
		
		private static Action<Movie> sStringDelegate = null;

		public LwfMovieUtility()
		{
		}

		/// <summary>
		/// MovieにDelegateをセットします
		/// </summary>
		/// <param name="pLwf">Lwf.</param>
		/// <param name="pRootMovie">Root movie.</param>
		/// <param name="pMovieName">Movie name.</param>
		/// <param name="pDelegate">Delegate Method.</param>
		public static void SetMovieDelegate(LWFObject pLwf, Movie pRootMovie, String pMovieName, Action<Movie> pDelegate)
		{
			// If the child already exists under pRootMovie, the delegate runs now. Otherwise a
			// handler is registered by a name qualified with the root's full name, so root "a.b"
			// and name "Digit1" register "a.b.Digit1". With a null root the bare name is used.
			if (pRootMovie == null || pRootMovie[pMovieName] == null)
			{
				if(pRootMovie != null)
					pMovieName = pRootMovie.GetFullName() + "." + pMovieName;
					
				pLwf.lwf.SetMovieEventHandler(pMovieName, pDelegate);
			}
			else
				pDelegate(pRootMovie[pMovieName]);
		}

		/// <summary>
		/// Looks pMovieName up from the LWF root and runs pDelegate at once if it is found.
		/// Otherwise the name is handed to SetMovieEventHandler. A missing lwf is only logged, and
		/// a null delegate on an existing movie does nothing.
		/// </summary>
		public static void SetMovieDelegate(LWFObject pLwf, String pMovieName, Action<Movie> pDelegate)
		{
			if(pLwf.lwf == null)
			{
				ErrorEngine.LogError("pLwf.lwf is null:SetMovieDelegate pMovieName=" + pMovieName);
			}
			else if(pLwf.lwf[pMovieName] == null)
			{
				pLwf.lwf.SetMovieEventHandler(pMovieName, pDelegate);
			}
			else if(pDelegate != null)
			{
				pDelegate(pLwf.lwf[pMovieName]);
			}
		}

		public static void SetText(LwfIntegration pLwf, String pFieldName, Int32 pText)
		{
			SetText(pLwf, pFieldName, pText.ToString());
		}
		
		public static void SetText(LwfIntegration pLwf, String pFieldName, String pText)
		{
			// A null text leaves the field unchanged, whereas the movie-scoped overload below
			// writes an empty string instead.
			if (pText == null)
				return;
			
			pText = ReplaceEscape(pText);
			
			pLwf.SetText(pFieldName, pText);
		}
		
		public static void SetText(LwfIntegration pLwf, String pMovieName, String pFieldName, String pText)
		{
			// Null becomes empty, so the field is cleared rather than skipped.
			if (pText == null)
				pText = String.Empty;
			
			pText = ReplaceEscape(pText);

			pLwf.SetText(pMovieName, pFieldName, pText);
		}
		
		/// <summary>
		/// Both the "&lt;\\n&gt;" and "&lt;\n&gt;" spellings become a real newline, so
		/// "A&lt;\n&gt;B" is shown on two lines.
		/// </summary>
		private static string ReplaceEscape(string pRepraceText)
		{
			pRepraceText = pRepraceText.Replace(@"<\\n>", "\n");
			pRepraceText = pRepraceText.Replace(@"<\n>", "\n");
			
			return pRepraceText;
		}

		public static Jalsato.Service.Eden.LwfPlant SetUIPlant(Jalsato.Service.Eden.UIPlantData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName, bool isAttach = true)
		{
			if(pData == null) return null;

			// A single thumbnail is named after the asset only, so AssetId 12 gives
			// "thumbnail_plant_12". pIsList is false, so Init receives the target movie name.
			string attachedMovieName = string.Format( "thumbnail_plant_{0}", pData.AssetId );
			Jalsato.Service.Eden.LwfPlant plant = SetUIPlantCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return plant;
		}

		public static Jalsato.Service.Eden.LwfPlant SetUIPlantList(Jalsato.Service.Eden.UIPlantData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName)
		{
			if(pData == null) return null;
			
			// The index keeps each list entry's GameObject name distinct, so AssetId 12 at index 3
			// gives "thumbnail_plant_12_3". pIsList is true, so Init receives null as the target.
			string attachedMovieName = string.Format( "thumbnail_plant_{0}_{1}", pData.AssetId, pIndex );
			Jalsato.Service.Eden.LwfPlant plant = SetUIPlantCommon(pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true);
			return plant;
		}

		public static Jalsato.Service.Eden.LwfPlant SetUIPlantCommon(Jalsato.Service.Eden.UIPlantData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList)
		{
			// AssetId 0 produces no thumbnail and returns null before any GameObject is created.
			if(pData.AssetId == 0)
				return null;

			// The set id appends "_3" to the asset id, so asset 12 gives "12_3".
			string tSetId = pData.AssetId.ToString() + "_3";

			// Every call creates a new GameObject, and the returned component is left for the
			// caller to manage.
			Jalsato.Service.Eden.LwfPlant tPlant = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfPlant > ();
			tPlant.UseDrawMeshRenderer();
			tPlant.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName );
			// Even in list mode, where Init got null, pTargetMovieName still selects the
			// "thumbnail_{name}" frame here. When no fit can be computed, the component keeps its
			// position and is scaled by 2.
			tPlant.AddAction (
				() =>
				{
					Hashtable tGetThumbnailParams = GetThumbnailParams( pLwf, tPlant,  pTargetMovieName );
					if( tGetThumbnailParams != null )
					{
						// GetThumbnailParams stores boxed floats under "x", "y" and "scale", so
						// these unboxing casts match the stored type.
						tPlant.MoveTo( ( float )tGetThumbnailParams[ "x" ], ( float )tGetThumbnailParams[ "y" ] );
						tPlant.SetScale( ( float )tGetThumbnailParams[ "scale" ] );
					}
					else
					{
						tPlant.SetScale( 2 );
					}
				}
			);
			return tPlant;
		}

		public static Jalsato.Service.Eden.LwfDecoration SetUIDecoration(Jalsato.Service.Eden.UIDecorationData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName)
		{
			if(pData == null) return null;

			string attachedMovieName = string.Format( "thumbnail_decoration_{0}", pData.AssetId );
			Jalsato.Service.Eden.LwfDecoration decoration = SetUIDecorationCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return decoration;
		}

		public static Jalsato.Service.Eden.LwfDecoration SetUIDecorationList(Jalsato.Service.Eden.UIDecorationData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName)
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_decoration_{0}_{1}", pData.AssetId, pIndex );
			Jalsato.Service.Eden.LwfDecoration decoration = SetUIDecorationCommon(pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true);
			return decoration;
		}

		public static Jalsato.Service.Eden.LwfDecoration SetUIDecorationCommon(Jalsato.Service.Eden.UIDecorationData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList)
		{
			if(pData.AssetId == 0)
				return null;
			
			// Decorations use the bare asset id as the set id, with no suffix.
			string tSetId = pData.AssetId.ToString();
			
			Jalsato.Service.Eden.LwfDecoration tDecoration = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfDecoration > ();
			tDecoration.UseDrawMeshRenderer();
			tDecoration.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName );
			tDecoration.AddAction (
				() =>
				{
					Hashtable tGetThumbnailParams = GetThumbnailParams( pLwf, tDecoration,  pTargetMovieName );
					if( tGetThumbnailParams != null )
					{
						tDecoration.MoveTo( ( float )tGetThumbnailParams[ "x" ], ( float )tGetThumbnailParams[ "y" ] );
						tDecoration.SetScale( ( float )tGetThumbnailParams[ "scale" ] );
					}
					else
					{
						tDecoration.SetScale( 2 );
					}
				}
			);
			return tDecoration;
		}	

		public static Jalsato.Service.Eden.LwfEdenItem SetUIEdenItem( Jalsato.Service.Eden.UIEdenItemData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName )
		{	
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_item_{0}_{1}", pData.AssetId, pData.Type );
			Jalsato.Service.Eden.LwfEdenItem item = SetUIEdenItemCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return item;
		}
		
		public static Jalsato.Service.Eden.LwfEdenItem SetUIEdenItemList( Jalsato.Service.Eden.UIEdenItemData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName )
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_item_{0}_{1}_{2}", pData.AssetId, pData.Type, pIndex );
			Jalsato.Service.Eden.LwfEdenItem item = SetUIEdenItemCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true );
			return item;
		}
		
		public static Jalsato.Service.Eden.LwfEdenItem SetUIEdenItemCommon( Jalsato.Service.Eden.UIEdenItemData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList )
		{
			if(pData.AssetId == 0)
				return null;
			
			// The set id joins asset id and type, for example asset 8 of type 2 gives "8_2"; the
			// same pair also forms the GameObject name.
			string tSetId = pData.AssetId.ToString() + "_" + pData.Type.ToString();
			
			Jalsato.Service.Eden.LwfEdenItem tEdenItem = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfEdenItem > ();
			tEdenItem.UseDrawMeshRenderer();
			tEdenItem.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName, 0, true );
			tEdenItem.AddAction (
				() =>
				{
					Hashtable tGetThumbnailParams = GetThumbnailParams( pLwf, tEdenItem,  pTargetMovieName );
					if( tGetThumbnailParams != null )
					{
						tEdenItem.MoveTo( ( float )tGetThumbnailParams[ "x" ], ( float )tGetThumbnailParams[ "y" ] );
						tEdenItem.SetScale( ( float )tGetThumbnailParams[ "scale" ] );
					}
					else
					{
						tEdenItem.SetScale( 2 );
					}
				}
			);
			return tEdenItem;
		}

		public static Jalsato.Service.Eden.LwfEdenImage SetUIEdenImage( Jalsato.Service.Eden.UIEdenImageData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName, bool isAttach = true )
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_image_{0}_{1}", pData.ItemName, pData.ItemType.ToString() );
			Jalsato.Service.Eden.LwfEdenImage image = SetUIEdenImageCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return image;
		}
		
		public static Jalsato.Service.Eden.LwfEdenImage SetUIEdenImageList( Jalsato.Service.Eden.UIEdenImageData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName )
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_image_{0}_{1}_{2}", pData.ItemName, pData.ItemType.ToString(), pIndex );
			Jalsato.Service.Eden.LwfEdenImage image = SetUIEdenImageCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true );
			return image;
		}
		
		public static Jalsato.Service.Eden.LwfEdenImage SetUIEdenImageCommon( Jalsato.Service.Eden.UIEdenImageData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList )
		{
			// Images are keyed by ItemName and ItemType, not by AssetId, so only a null pData
			// stops creation here.
			if(pData == null) return null;

			string tSetId = pData.ItemName + "_" + pData.ItemType.ToString();
			
			Jalsato.Service.Eden.LwfEdenImage tEdenImage = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfEdenImage > ();
			tEdenImage.UseDrawMeshRenderer();
			tEdenImage.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName, 0, true );	
			tEdenImage.AddAction (
				() =>
				{
					Hashtable tGetThumbnailParams = GetThumbnailParams( pLwf, tEdenImage,  pTargetMovieName );
					if( tGetThumbnailParams != null )
					{
						tEdenImage.MoveTo( ( float )tGetThumbnailParams[ "x" ], ( float )tGetThumbnailParams[ "y" ] );
						tEdenImage.SetScale( ( float )tGetThumbnailParams[ "scale" ] );
					}
					else
					{
						tEdenImage.SetScale( 2 );
					}
				}
			);
			return tEdenImage;
		}
		
		public static Jalsato.Service.Eden.LwfEdenBanner SetUIEdenBanner( Jalsato.Service.Eden.UIEdenBannerData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName, bool isAttach = true )
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_banner_{0}_{1}", pData.BannerName, pData.BannerId.ToString() );
			Jalsato.Service.Eden.LwfEdenBanner banner = SetUIEdenBannerCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return banner;
		}
		
		public static Jalsato.Service.Eden.LwfEdenBanner SetUIEdenBannerList( Jalsato.Service.Eden.UIEdenBannerData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName )
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_banner_{0}_{1}_{2}", pData.BannerName, pData.BannerId.ToString(), pIndex );
			Jalsato.Service.Eden.LwfEdenBanner banner = SetUIEdenBannerCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true );
			return banner;
		}
		
		public static Jalsato.Service.Eden.LwfEdenBanner SetUIEdenBannerCommon( Jalsato.Service.Eden.UIEdenBannerData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList )
		{
			if(pData == null) return null;
			
			string tSetId = pData.BannerName + "_" + pData.BannerId.ToString();
			
			Jalsato.Service.Eden.LwfEdenBanner tEdenBanner = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfEdenBanner > ();
			tEdenBanner.UseDrawMeshRenderer();
			tEdenBanner.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName, 0, true );	
			// Banners skip GetThumbnailParams entirely: their action only sets scale 1 and leaves
			// position unchanged.
			tEdenBanner.AddAction (
				() =>
				{
					tEdenBanner.SetScale( 1 );
				}
			);
			return tEdenBanner;
		}
		public static Jalsato.Service.Eden.LwfAnimal SetUIAnimal(Jalsato.Service.Eden.UIAnimalData pData, LwfIntegration pLwf, string pLwfTargetMCInstanceName, bool isAttach = true)
		{
			if(pData == null) return null;

			string attachedMovieName = string.Format( "thumbnail_animal_{0}_{1}", pData.AssetId, pData.Level );
			Jalsato.Service.Eden.LwfAnimal animal = SetUIAnimalCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, false );
			return animal;
		}

		public static Jalsato.Service.Eden.LwfAnimal SetUIAnimalList(Jalsato.Service.Eden.UIAnimalData pData, int pIndex, LwfIntegration pLwf, string pLwfTargetMCInstanceName)
		{
			if(pData == null) return null;
			
			string attachedMovieName = string.Format( "thumbnail_animal_{0}_{1}_{2}", pData.AssetId, pData.Level, pIndex );
			Jalsato.Service.Eden.LwfAnimal animal = SetUIAnimalCommon( pData, pLwf, attachedMovieName, pLwfTargetMCInstanceName, true );
			return animal;
		}

		public static Jalsato.Service.Eden.LwfAnimal SetUIAnimalCommon(Jalsato.Service.Eden.UIAnimalData pData, LwfIntegration pLwf, string pAttachedMovieName, string pTargetMovieName, bool pIsList)
		{
			if( pData.AssetId == 0 )
				return null;
			
			// The set id is AssetId_Level, with _CharmId appended when CharmId is nonzero, so
			// asset 5 at level 2 gives "5_2" with charm 0 and "5_2_7" with charm 7.
			string tSetId = pData.AssetId.ToString() + "_" + pData.Level.ToString();
			if( pData.CharmId != 0 )
				tSetId += "_" + pData.CharmId;

			// Unlike the other kinds, UseDrawMeshRenderer is not called up front; it is called
			// inside the action only for animating animals.
			Jalsato.Service.Eden.LwfAnimal tAnimal = new GameObject ( pAttachedMovieName ).AddComponent< Jalsato.Service.Eden.LwfAnimal > ();
			tAnimal.Init( tSetId, pLwf, pIsList ? null : pTargetMovieName, pAttachedMovieName );
			tAnimal.AddAction (
				() =>
				{
					Hashtable tGetThumbnailParams = GetThumbnailParams( pLwf, tAnimal,  pTargetMovieName );
					if( tGetThumbnailParams != null )
					{
						tAnimal.MoveTo( ( float )tGetThumbnailParams[ "x" ], ( float )tGetThumbnailParams[ "y" ] );
						tAnimal.SetScale( ( float )tGetThumbnailParams[ "scale" ] );
					}
					else
					{
						tAnimal.SetScale( 2 );
					}
					
					// A still animal gets a handler that parks its "Animal" movie at "STOP", while
					// an animating one switches to the draw-mesh renderer instead.
					if( !pData.IsAnimating )
					{
						tAnimal.lwf.SetMovieEventHandler ( "Animal", ( movie ) => {
							movie.GotoAndStop( "STOP" );
						});
					}
					else
					{
						tAnimal.UseDrawMeshRenderer();
					}
					
					// When the shadow is hidden, a second "Animal" handler jumps to "NO_SHADOW";
					// it is registered after the STOP handler when both apply.
					if( !pData.ShadowVisible )
					{
						tAnimal.lwf.SetMovieEventHandler ( "Animal", ( movie ) => {
							movie.GotoAndStop( "NO_SHADOW" );
						});
					}
				}
			);
			return tAnimal;
		}

		/// <summary>
		/// This is a coroutine for StartCoroutine: pUpdateAction runs at once, then again after
		/// each pInterval wait in scaled game time, until it returns false.
		/// </summary>
		public static IEnumerator IntervalCallBack(UpdateAction pUpdateAction, float pInterval=1.0f)
		{
			while( pUpdateAction() )
			{
				yield return new WaitForSeconds( pInterval );
			}
		}

		/// <summary>
		/// A negative number yields a "-" character, which fails the digit parse below and is
		/// logged.
		/// </summary>
		public static void SetDigitNumObject(LWFObject pLwf, String pParentName, int pNum, DigitNum.BlankDigitType pBlankDigit=DigitNum.BlankDigitType.Blank, int pMaxNumberOfDigits=10, DigitNum.AlignType pAlign= DigitNum.AlignType.RIGHT)
		{
			SetDigitNumObject (pLwf, pParentName, pNum.ToString(), pBlankDigit, pMaxNumberOfDigits, pAlign);
		}

		/// <summary>
		/// The digits are written inside SetMovieDelegate, so they are set only once pParentName
		/// exists, either immediately or when the movie appears.
		/// </summary>
		public static void SetDigitNumObject(LWFObject pLwf, String pParentName, String pNumString, DigitNum.BlankDigitType pBlankDigit=DigitNum.BlankDigitType.Blank, int pMaxNumberOfDigits=10, DigitNum.AlignType pAlign= DigitNum.AlignType.RIGHT)
		{
			SetMovieDelegate (
				pLwf, pParentName,
				( Movie pParentMovie ) =>
				{
					SetDigitNumObject (pLwf, pParentMovie, pNumString, pBlankDigit, pMaxNumberOfDigits, pAlign);
				}
			);
		}

		public static void SetDigitNumObject(LWFObject pLwf, Movie pParentMovie, String pNumString, DigitNum.BlankDigitType pBlankDigit=DigitNum.BlankDigitType.Blank, int pMaxNumberOfDigits=10, DigitNum.AlignType pAlign= DigitNum.AlignType.RIGHT)
		{
			// RIGHT reads the string from its end, so units go to Digit1 and tens to Digit2. With
			// "407" and a maximum of 5, Digit1=7, Digit2=0, Digit3=4, and Digit4 and Digit5 get
			// the blank value.
			if (pAlign == DigitNum.AlignType.RIGHT)
			{
				int num = 0;
				for(num=0; num < pNumString.Length; num++)
				{
					char tNumChar = pNumString[pNumString.Length-num-1];

					// A ':' shows the "Colon" label on its slot and still uses up one digit
					// position.
					if(tNumChar == ':'){
						SetMovieDelegate (
							pLwf, pParentMovie, "Digit" + (num+1),
							( Movie pDigitMovie ) =>
							{
								pDigitMovie.GotoLabel ("Colon");
							}
						);
						continue;
					}

					int tNum = 0;
					// A non-digit character logs and returns, so digits already set stay and the
					// remaining slots, including the blank padding, are not touched.
					if (!int.TryParse(tNumChar.ToString(), out tNum))
					{
						ErrorEngine.LogError ("[LwfMovieUtility.SetDigitNumObject] Digit Parse Error!!!");
						return;
					}

					//ここで表示するFrameを設定している
					setDigitGotoFrame(pLwf, pParentMovie, "Digit" + (num+1), tNum);
				}

				// num continues from the string length, so only the unused higher slots are
				// padded.
				for(; num < pMaxNumberOfDigits; num ++)
				{
					setDigitGotoFrame(pLwf, pParentMovie, "Digit" + (num+1), (int)pBlankDigit);
				}
			}
			else if(pAlign == DigitNum.AlignType.LEFT)
			{
				int num = 0;
				for(num=0; num < pNumString.Length; num++)
				{
					char tNumChar = pNumString[num];

					if(tNumChar == ':'){
						SetMovieDelegate (
							pLwf, pParentMovie, "Digit" + (pMaxNumberOfDigits - num),
							( Movie pDigitMovie ) =>
							{
								pDigitMovie.GotoLabel ("Colon");
							}
						);
						continue;
					}

					int tNum = 0;
					if (!int.TryParse(tNumChar.ToString(), out tNum))
					{
						ErrorEngine.LogError ("[LwfMovieUtility.SetDigitNumObject] Digit Parse Error!!!");
						return;
					}
					
					setDigitGotoFrame(pLwf, pParentMovie, "Digit" + (pMaxNumberOfDigits - num), tNum);
				}
				
				for(; num < pMaxNumberOfDigits; num ++)
				{
					setDigitGotoFrame(pLwf, pParentMovie, "Digit" + (pMaxNumberOfDigits - num), (int)pBlankDigit);
				}

			}
		}
		
		/// <summary>
		/// Goes to frame value + 2, so digit 0 shows frame 2, digit 9 shows frame 11, and the blank
		/// enum's integer value is offset the same way.
		/// </summary>
		private static void setDigitGotoFrame(LWFObject pLwf, Movie pParentMovie, String pDigitName, int pNum)
		{
			SetMovieDelegate (
				pLwf, pParentMovie, pDigitName,
				( Movie pDigitMovie ) =>
				{
					pDigitMovie.GotoFrame (pNum + 2);
				}
			);
		}

		/// <summary>
		/// Fits an image into a thumbnail frame. Specific "thumbnail_{name}" and "image_{name}"
		/// program objects are tried first, then the generic "thumbnail" and "image". Missing
		/// objects, or an image matrix that is not a Translate, log a warning and return null; the
		/// callers then fall back to scale 2.
		/// </summary>
		public static Hashtable GetThumbnailParams( LWFObject pThumbnailBase, LWFObject pImage, String pThumbnailInstanceName=null, String pImageInstanceName=null )
		{
			LWF.Format.ProgramObject tThumbnailObjectData = null;
			LWF.Format.ProgramObject tImageObjectData = null;
			
			if( pThumbnailInstanceName != null )
			{
				tThumbnailObjectData = LwfProgramObjectUtility.GetProgramObjectData( pThumbnailBase, "thumbnail_" + pThumbnailInstanceName );
			}
			if( tThumbnailObjectData == null )
			{
				tThumbnailObjectData = LwfProgramObjectUtility.GetProgramObjectData( pThumbnailBase, "thumbnail" );
			}
			
			if( pImageInstanceName != null )
			{
				tImageObjectData = LwfProgramObjectUtility.GetProgramObjectData( pImage, "image_" + pImageInstanceName );
			}
			if( tImageObjectData == null )
			{
				tImageObjectData = LwfProgramObjectUtility.GetProgramObjectData( pImage, "image" );
			}
			
			if( tThumbnailObjectData != null && tImageObjectData != null )
			{
				Hashtable tResult = new Hashtable();
				
				float tStretchRateX = ( float )tThumbnailObjectData.width / ( float )tImageObjectData.width;
				float tStretchRateY = ( float )tThumbnailObjectData.height / ( float )tImageObjectData.height;
				
				// The smaller ratio makes the image fit both dimensions: a 100x80 frame and a
				// 50x20 image give ratios 2 and 4, so the rate is 2. A zero image width or height
				// gives an infinite or NaN ratio in float math, not an exception.
				float tStretchRate = ( tStretchRateX < tStretchRateY ) ? tStretchRateX : tStretchRateY;
				
				object matrix = LwfProgramObjectUtility.GetMatrix( pImage, tImageObjectData );
				
				if( matrix is LWF.Translate )
				{
					LWF.Translate tTranslate = ( LWF.Translate )matrix;
					
					// This offsets by the image's translate plus half its width horizontally and
					// its full height vertically, all scaled. With translate (-25, -20) in the
					// example above, x = 0 and y = 0.
					float tX = -( tTranslate.translateX + tImageObjectData.width / 2f ) * tStretchRate;
					float tY = -( tTranslate.translateY + tImageObjectData.height ) * tStretchRate;
					
					// If the scaled image is shorter than the frame, y moves by half the gap. In
					// the example the gap is 80 - 20*2 = 40, so y becomes -20.
					float tScaleMGap = tThumbnailObjectData.height - tImageObjectData.height * tStretchRate;
					
					if( tScaleMGap > 0 )
						tY -= tScaleMGap / 2;
					
					tResult[ "x" ] = tX;
					tResult[ "y" ] = tY;
					tResult[ "scale" ] = tStretchRate;
					
					return tResult;
				}
				else
				{
					ErrorEngine.LogWarning( "Unsupported matrix type." );
				}
			}
			else
			{
				ErrorEngine.LogWarning( "Program Object is null. -> tThumbnailObjectData:" + tThumbnailObjectData + " tImageObjectData:" + tImageObjectData );
			}
			return null;
		}
	}
}
