/*
 * Limits a value to pMin..pMax through IComparable; note that the value is the last argument.
 */
using System;

namespace Jalsato.Ville
{
	public static class MathUtil
	{
		public static T Clamp<T>( T pMin, T pMax, T pValue ) where T : IComparable
		{
			if( pValue.CompareTo( pMin ) < 0 )
			{
				return pMin;
			}
			if( pValue.CompareTo( pMax ) > 0 )
			{
				return pMax;
			}
			return pValue;
		}
	}
}
