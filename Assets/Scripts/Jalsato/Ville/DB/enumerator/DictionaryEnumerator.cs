/*
 * Walks the entries of a table node and yields one array per row, holding that row's primary key
 * values in the order of the given identifiers. The object is its own enumerator, so each
 * GetEnumerator call returns the same cursor, and a second pass needs Reset. The array is rebuilt
 * on every read of Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Ville.DB.enumerator
{
    public class DictionaryEnumerator : IEnumerable<object[]>, IEnumerator<object[]>, IEnumerator, IDisposable
    {
        private IDictionaryEnumerator mEnumerator;
        private string[] mPrimaryIdentifiers;
        private int mPrimaryIdentifierLength;
        private object[] mCurrentItem;

        public DictionaryEnumerator(IDictionaryEnumerator pEnumerator, string[] pPrimaryIdentifiers)
        {
            if (null == pEnumerator)
            {
                ErrorEngine.LogWarning("Warning: null parameter (pEnumerator) passed into DictionaryEnumerator.DictionaryEnumerator() <- constructor");
                return;
            }

            mEnumerator = pEnumerator;
            mPrimaryIdentifiers = pPrimaryIdentifiers;
            mPrimaryIdentifierLength = pPrimaryIdentifiers.Length;
        }

        IEnumerator<object[]> IEnumerable<object[]>.GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        object[] IEnumerator<object[]>.Current
        {
            get { return get(); }
        }

        object IEnumerator.Current
        {
            get { return get(); }
        }

        bool IEnumerator.MoveNext()
        {
            mCurrentItem = null;
            return mEnumerator.MoveNext();
        }

        void IEnumerator.Reset()
        {
            mCurrentItem = null;
            mEnumerator.Reset();
        }

        void IDisposable.Dispose()
        {
            mCurrentItem = null;
            mPrimaryIdentifiers = null;
        }

        private object[] get()
        {
            // Each entry's value must be a row dictionary; the entry's key is not used.
            Dictionary<string, object> current = (Dictionary<string, object>)((DictionaryEntry)mEnumerator.Current).Value;
            mCurrentItem = new object[mPrimaryIdentifierLength];
            int mPrimaryIdentifierIndex;
            for (mPrimaryIdentifierIndex = 0; mPrimaryIdentifierIndex < mPrimaryIdentifierLength; mPrimaryIdentifierIndex++)
            {
                // Stops at the first identifier the row lacks and trims the array to the values
                // found, so a row holding only the first of two keys yields a one-element array.
                if (false == current.TryGetValue(mPrimaryIdentifiers[mPrimaryIdentifierIndex], out mCurrentItem[mPrimaryIdentifierIndex]))
                {
                    break;
                }
            }
            Array.Resize(ref mCurrentItem, mPrimaryIdentifierIndex);
            return mCurrentItem;
        }
    }
}
