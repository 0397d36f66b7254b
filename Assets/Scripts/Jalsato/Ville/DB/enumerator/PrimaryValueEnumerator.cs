/*
 * Wraps a value enumerator of a Dictionary<string, object> whose values are object arrays. Each
 * row is a new array holding the first N elements, where N is the number of primary identifiers,
 * built on first access after MoveNext. Query uses it over an empty dictionary to return an empty
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville.DB.enumerator;

namespace Jalsato.Ville.DB.enumerator{
	public class PrimaryValueEnumerator : IEnumerable<Object[]>, IEnumerator<Object[]>{
		/// <summary>
		/// The struct enumerator is kept in a non-readonly field, so MoveNext advances this stored
		/// copy.
		/// </summary>
		private Dictionary<string, object>.ValueCollection.Enumerator mEnumerator;
		int mPrimaryIdentifierLength;
		
		public PrimaryValueEnumerator(Dictionary<string, object>.ValueCollection.Enumerator pEnumerator, string[] pPrimaryIdentifiers){
			
			this.mEnumerator = pEnumerator;
			this.mPrimaryIdentifierLength = pPrimaryIdentifiers.Length;
		}
		
		#region IEnumerable implementation
		
		private bool disposed;
		
		
		IEnumerator<Object[]> IEnumerable<Object[]>.GetEnumerator(){
			return ((IEnumerator<Object[]>)this);
		}
		IEnumerator System.Collections.IEnumerable.GetEnumerator(){
			return ((IEnumerator)this);
		}
		
		#endregion
		

		#region IEnumerator implementation
		
		Object[] mCurrentItem;
		Object[] IEnumerator<Object[]>.Current{
			get{
				return getCurrent();
			}
		}
		Object System.Collections.IEnumerator.Current{
			get{
				return getCurrent();
			}
		}
		
		bool System.Collections.IEnumerator.MoveNext(){
			mCurrentItem = null;
			return mEnumerator.MoveNext();
		}
		
		/// <summary>
		/// Only the cached row is cleared; the position of the wrapped enumerator is unchanged.
		/// </summary>
		void System.Collections.IEnumerator.Reset(){
			mCurrentItem = null;
		}
		
		#region IDisposable implementation
		void IDisposable.Dispose(){
			Dispose(true);
		}
		#endregion
		/// <summary>
		/// Each value must be an object array with at least N elements. Example: N = 2 and value
		/// {5, "x", true} give {5, "x"}.
		/// </summary>
		private Object[] getCurrent(){
			if(mCurrentItem == null){
				Object[] lRawData = (Object[])mEnumerator.Current;//Object re-used
				mCurrentItem = new object[mPrimaryIdentifierLength];
				for(int i=0;i<mPrimaryIdentifierLength;i++){
					mCurrentItem[i] = lRawData[i];
				}
			}
			return mCurrentItem;
		}
		
		private void Dispose(bool disposing){
			if(!this.disposed){
				if(disposing){					
					this.mEnumerator.Dispose();
				}
				this.disposed = true;
			}
		}
		#endregion
	}
}
