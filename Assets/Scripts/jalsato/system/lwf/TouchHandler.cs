using System.Collections.Generic;
using Ville;
using Jalsato.Ville;
using UnityEngine;

namespace jalsato.system.lwf
{
	/// <summary>CommandManagerのタッチハンドラーです。タッチによって起こる行動を予め定義しておくために使います。</summary>
    public class TouchHandler : EventHandlerBase
    {

        public TouchHandler()
        {
        }

		/// <summary>以下、OnXxxxメソッドが返す戻り値です。<br/>
		/// UnityではInputを取る箇所が一箇所に集約されているとは限らないため、必要な時にLwfに対して入力情報を運ぶ仕組みかがない。<br/>
		/// そのため、onXxxxイベントはUnityのスクリプトから直接は呼ばれない。<br/>
		/// しかしUnityとの整合性としてLwfからのリターンを boolean で返したい。<br/>
		/// のでスクリプトでは、<br/>
		/// true	 何も返り値を返さない 値を返すと必ず intになってしまうから<br/>
		/// false	Lwf.FALSE 返ってくる値はLwf.TRUE座標情報が渡されていない場合super()したイベントに場合によってはLwf.ERRORが返ってくる</summary>
		/// <returns>boolean</returns>
		public virtual bool CanTouch()
		{
			return true;
		}

		/// <summary>onTap</summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		/// <param name="pZ">Z座標</param>
		/// <returns>boolean</returns>
		public virtual bool OnTap(float pX, float pY, float pZ)
		{
			return false;
		}

		/// <summary>onTouchDown</summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		/// <param name="pZ">Z座標</param>
		/// <returns>boolean</returns>
		public virtual bool OnTouchDown(float pX, float pY, float pZ)
		{
			return false;
		}

		/// <summary>onTouchUp</summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		/// <param name="pZ">Z座標</param>
		/// <param name="pDeltaX">前回からの差分</param>
		/// <param name="pDeltaY">前回からの差分</param>
		/// <param name="pDeltaZ">前回からの差分</param>
		/// <returns>boolean</returns>
		public virtual bool OnTouchUp(float pX, float pY, float pZ, float pDeltaX, float pDeltaY, float pDeltaZ)
		{
			return false;
		}
		
		/// <summary>onDrag</summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		/// <param name="pZ">Z座標</param>
		/// <param name="pDeltaX">前回からの差分</param>
		/// <param name="pDeltaY">前回からの差分</param>
		/// <param name="pDeltaZ">前回からの差分</param>
		/// <returns>boolean</returns>
		public virtual bool OnDrag(float pX, float pY, float pZ, float pDeltaX, float pDeltaY, float pDeltaZ)
		{
			
			 Dictionary<string, float> tDic = new Dictionary<string, float>();
			 tDic["dx"] = pDeltaX;
			 tDic["dy"] = pDeltaY;
			 tDic["dz"] = pDeltaZ;
			 CommandEngine.GetInstance().Execute("CameraDragging",tDic);
			
			return false;
		}
		
		/// <summary>onFlick</summary>
		/// <param name="pX">X座標</param>
		/// <param name="pY">Y座標</param>
		/// <param name="pZ">Z座標</param>
		/// <returns>boolean</returns>
		public virtual bool OnFlick(float pX, float pY, float pZ)
		{
			return false;
		}
		
		/// <summary>onPinch</summary>
		/// <param name="pScreenX1">X座標1</param>
		/// <param name="pScreenY1">Y座標1</param>
		/// <param name="pScreenX2">X座標2</param>
		/// <param name="pScreenY2">Y座標2</param>
		/// <param name="pDeltaX1">変化分1</param>
		/// <param name="pDeltaY1">変化分1</param>
		/// <param name="pDeltaX2">変化分2</param>
		/// <param name="pDeltaY2">変化分2</param>
		/// <param name="pScaleX">スケール</param>
		/// <param name="pScaleY">スケール</param>
		/// <returns>boolean</returns>
		public virtual bool OnPinch(float pScreenX1, float pScreenY1, 
				  					float pScreenX2, float pScreenY2,
				  					float pDeltaX1, float pDeltaY1, 
				  					float pDeltaX2, float pDeltaY2,
				  					float pScaleX, float pScaleY)
		{
			 Dictionary<string, float> tDic = new Dictionary<string, float>();
			 tDic["x1"] = pScreenX1;
			 tDic["y1"] = pScreenY1;
			 tDic["x2"] = pScreenX2;
			 tDic["y2"] = pScreenY2;
			 tDic["dx1"] = pDeltaX1;
			 tDic["dy1"] = pDeltaY1;
			 tDic["dx2"] = pDeltaX2;
			 tDic["dy2"] = pDeltaY2;
			 tDic["sx"] = pScaleX;
			 tDic["sy"] = pScaleY;
			 CommandEngine.GetInstance().Execute("CameraPinching",tDic);
			
			return false;
		}
		
		/// <summary>onCancel</summary>
		/// <returns>boolean</returns>
		public virtual bool OnCancel()
		{
			return false;
		}
	}
}
