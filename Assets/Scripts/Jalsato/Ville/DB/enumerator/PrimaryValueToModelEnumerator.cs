/*
 * Converts each item of an enumerator of object arrays into a T through Model.Create. The model is
 * built on the first Current after each MoveNext and cached, and disposing disposes the wrapped
 * enumerator once. Unlike ListToModelEnumerator, GetEnumerator returns this instance without
 * resetting it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville.DB.enumerator;


namespace Jalsato.Ville.DB.enumerator{
	public class PrimaryValueToModelEnumerator<T> : IEnumerable<T>, IEnumerator<T> where T : Model, new(){
		private IEnumerator<Object[]> mEnumerator;
		#region IEnumerable implementation
		
		private bool disposed;
		
		public PrimaryValueToModelEnumerator(IEnumerator<Object[]> pEnumerator){
			this.mEnumerator = pEnumerator;
		}
		
		IEnumerator<T> IEnumerable<T>.GetEnumerator(){
			return ((IEnumerator<T>)this);
		}
		#endregion
		
		#region IEnumerator implementation
		
		T mCurrentItem;
		/// <summary>
		/// An array item is passed to Model.Create as is, and any other value is wrapped in a
		/// one-element array. The array must be castable to Object[]; a value-type array such as
		/// int[] would make the cast throw.
		/// </summary>
		T IEnumerator<T>.Current{
			get{
				if(mCurrentItem==null){
					Object lRet = mEnumerator.Current;
					if(lRet is System.Array){
						Object[] lData = (Object[])lRet;
						mCurrentItem = Model.Create<T>(lData);
					}else{
						mCurrentItem = Model.Create<T>(new Object[]{lRet});
					}
				}
				return mCurrentItem;
			}
		}
		Object System.Collections.IEnumerator.Current{
			get{
				if(mCurrentItem==null){
					Object lRet = mEnumerator.Current;
					if(lRet is System.Array){
						Object[] lData = (Object[])lRet;
						mCurrentItem = Model.Create<T>(lData);
					}else{
						mCurrentItem = Model.Create<T>(new Object[]{lRet});
					}
				}
				return mCurrentItem;
				
			}
		}
		
		
		#region IDisposable implementation
		void IDisposable.Dispose(){
			this.Dispose(true);
		}
		#endregion
		System.Collections.IEnumerator IEnumerable.GetEnumerator(){
			return ((IEnumerator)this);
		}
		
		private int mPosition=0;
		private int mPositionLimit=0;
		
		public bool MoveNext(){
			mCurrentItem=null;
			return mEnumerator.MoveNext();
		}
		
		public void Reset(){
			mCurrentItem = null;
			mEnumerator.Reset();
		}
		private void Dispose(bool disposing){
			if(!this.disposed){
				if(disposing){
					this.mEnumerator.Dispose();
				}
				mCurrentItem = null;
				this.disposed = true;
			}
		}
		#endregion
	}
}
