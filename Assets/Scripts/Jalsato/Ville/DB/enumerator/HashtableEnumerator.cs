/*
 * Turns each entry of a Hashtable, whose value is a record Hashtable, into an object array of that
 * record's fields, named by the primary identifiers in order. The class is its own enumerator, so
 * GetEnumerator returns this same instance without rewinding it. A row is built on the first
 * Current after each MoveNext and cached until the next move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville.DB.enumerator;

namespace Jalsato.Ville.DB.enumerator{
	public class HashtableEnumerator : IEnumerable<Object[]>, IEnumerator<Object[]>{
		IDictionaryEnumerator mEnumerator;
		
		
		string[] mPrimaryIdentifiers;
		int mPrimaryIdentifierLength;
	
		public HashtableEnumerator(IDictionaryEnumerator pEnumerator, string[] pPrimaryIdentifiers){
			// A null enumerator only logs a warning, and the fields stay unset.
			if(pEnumerator == null){
				ErrorEngine.LogWarning("Warning: null parameter (pEnumerator) passed into HashtableEnumerator.HashtableEnumerator() <- constructor");
				return;
			}
			this.mEnumerator = pEnumerator;
			this.mPrimaryIdentifiers = pPrimaryIdentifiers;
			this.mPrimaryIdentifierLength = pPrimaryIdentifiers.Length;
		}
		
		#region IEnumerable implementation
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
		
		void System.Collections.IEnumerator.Reset(){
			mCurrentItem = null;
			mEnumerator.Reset();
		}
		
		#region IDisposable implementation
		void IDisposable.Dispose(){
			this.mCurrentItem = null;
			this.mPrimaryIdentifiers = null;
		}
		#endregion
		/// <summary>
		/// Example: identifiers {"id","name"} give {record["id"], record["name"]}; a missing field
		/// becomes null.
		/// </summary>
		private Object[] getCurrent(){
			if(mCurrentItem == null){
				Hashtable lRawData = (Hashtable)((DictionaryEntry)mEnumerator.Current).Value;//Object re-used
				mCurrentItem = new object[mPrimaryIdentifierLength];
				for(int i=0;i<mPrimaryIdentifierLength;i++){
					mCurrentItem[i] = lRawData[mPrimaryIdentifiers[i]];
				}
			}
			return mCurrentItem;
		}
		
		#endregion
	}
}
