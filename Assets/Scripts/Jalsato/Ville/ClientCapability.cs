/*
 * Static device tuning. Init lowers the render resolution to 80% on high-DPI devices with one GPU
 * family, only once because VIRTUAL_WIDTH is checked for zero, sets frame rates and map zoom for
 * one device model, and applies the interactive frame rate. The Align helpers shift LWF content by
 * fixed offsets gated on the device checks below, which as shown all return false, so the shifts
 * are not applied.
 */
using System;
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;

namespace Jalsato.Ville
{
	public class ClientCapability
	{
		public static int VIRTUAL_WIDTH;
		public static int VIRTUAL_HEIGHT;
		public static int DEFAULT_CONTENTS_WIDTH = 960;
		public static int FRAMERATE_FOR_INTERACTIVE = 60;
		public static int FRAMERATE_FOR_IDLE = 15;
		public static readonly float WAIT_FOR_IDLE = 60.0f;
		public static float MAP_MAX_ORTHOGRAPHIC_SIZE = 3.5f;
		public static float MAP_MIN_ORTHOGRAPHIC_SIZE = 0.5f;

		public static void Init()
		{
			//クランの解像度制限をかける（LWFのクランのフィルター処理を全画面にかけているので）
			if(Screen.dpi > 300.0f && VIRTUAL_WIDTH == 0 && isAdreno2xx()){
				// The casts truncate: 1081 * 0.8 = 864.8 becomes 864.
				VIRTUAL_WIDTH = (int)(Screen.width * 0.8);
				VIRTUAL_HEIGHT = (int)(Screen.height * 0.8);
				Screen.SetResolution(VIRTUAL_WIDTH, VIRTUAL_HEIGHT, true);
			}
			//デバイスごとの最大FPS設定
			if(SystemInfo.deviceModel == "SHARP IS03"){
				FRAMERATE_FOR_IDLE = 30;
				FRAMERATE_FOR_INTERACTIVE = 30;
				MAP_MAX_ORTHOGRAPHIC_SIZE = 12f;
			}
			// Uses the interactive rate, after any device override above.
			Application.targetFrameRate = ClientCapability.FRAMERATE_FOR_INTERACTIVE;
		}
		
		public static void AlignTopLeft(LWF.LWF lwf)
		{
			AlignTop(lwf);
			AlignLeft(lwf);
		}
		
		public static void AlignTopRight(LWF.LWF lwf)
		{
			AlignTop(lwf);
			AlignRight(lwf);
		}

		public static void AlignBottomRight(LWF.LWF lwf)
		{
			AlignBottom(lwf);
			AlignRight(lwf);
		}
		
		public static void AlignBottomLeft(LWF.LWF lwf)
		{
			AlignBottom(lwf);
			AlignLeft(lwf);
		}
		
		public static void AlignTop(LWF.LWF lwf)
		{
			if(ClientCapability.IsiPad()){
				lwf.property.Move(0.0f, -40.0f);
			}
		}
		
		public static void AlignBottom(LWF.Movie movie)
		{
			if(ClientCapability.IsiPad()){
				movie.Move(0.0f, 80.0f);
			}
		}

		public static void AlignBottom(LWF.LWF lwf)
		{
			if(ClientCapability.IsiPad()){
				lwf.property.Move(0.0f, 40.0f);
			}
		}
		
		public static void AlignRight(LWF.LWF lwf)
		{
			if(ClientCapability.Is4inchRetina())
			{
				// Centres 960-wide content on a wider screen: with Screen.width 1136 the shift is
				// (1136 - 960) / 2 = 88; AlignLeft for LWF uses the negative of the same value.
				lwf.property.Move((Screen.width - DEFAULT_CONTENTS_WIDTH) / 2.0f, 0f);
			}
		}

		/// <summary>
		/// The Movie overload moves by a fixed x, -25 by default, rather than a width-derived
		/// offset.
		/// </summary>
		public static void AlignLeft(LWF.Movie movie, float x = -25f)
		{
			if(ClientCapability.Is4inchRetina())
			{
				movie.Move(x, 0f);
			}
		}
		
		public static void AlignLeft(LWF.LWF lwf)
		{
			if(ClientCapability.Is4inchRetina())
			{
				lwf.property.Move((Screen.width - DEFAULT_CONTENTS_WIDTH) / -2.0f, 0f);
			}
		}
		
		public static bool IsiPad()
		{
			return false;
		}
		
		public static bool IsiPadLowDPI()
		{
			return false;
		}
		
		public static bool IsiPadRetina()
		{
			return false;
		}
		
		public static bool Is3_5inchRetina()
		{
			return false;
		}

		public static bool Is4inchRetina()
		{
			return false;
		}

		public static bool IsiOS()
		{
			return false;
		}

		/// <summary>
		/// Ordinal prefix match on the graphics device name reported by SystemInfo.
		/// </summary>
		private static bool isAdreno2xx()
		{
			return SystemInfo.graphicsDeviceName.StartsWith("Adreno 2", StringComparison.Ordinal);
		}
		private static bool isMali4xx()
		{
			return SystemInfo.graphicsDeviceName.StartsWith("Mali-4", StringComparison.Ordinal);
		}
	}
}
