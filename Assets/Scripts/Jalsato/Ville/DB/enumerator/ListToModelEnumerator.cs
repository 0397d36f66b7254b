/*
 * Exposes an enumerator of Model objects as a sequence of T by casting each item. Current is cast
 * once after each MoveNext and cached, and disposing also disposes the wrapped enumerator, at most
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville.DB.enumerator;


namespace Jalsato.Ville.DB.enumerator{
	public class ListToModelEnumerator<T> : IEnumerable<T>, IEnumerator<T> where T : Model, new(){
		private IEnumerator<Model> mEnumerator;
		#region IEnumerable implementation
		
		private bool disposed;
		
		public ListToModelEnumerator(IEnumerator<Model> pEnumerator){
			this.mEnumerator = pEnumerator;
		}
		
		/// <summary>
		/// Resets before returning itself, so each enumeration starts from the first item; the
		/// wrapped enumerator must support Reset.
		/// </summary>
		IEnumerator<T> IEnumerable<T>.GetEnumerator(){
			Reset();
			return ((IEnumerator<T>)this);
		}
		#endregion
		
		#region IEnumerator implementation
		
		T mCurrentItem;
		/// <summary>
		/// An item that is not a T makes the cast throw.
		/// </summary>
		T IEnumerator<T>.Current{
			get{
				if(mCurrentItem==null){
					mCurrentItem = (T)mEnumerator.Current;
				}
				return mCurrentItem;
			}
		}
		Object System.Collections.IEnumerator.Current{
			get{
				if(mCurrentItem==null){
					mCurrentItem = (T)mEnumerator.Current;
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
