/*
 * Turns Java iterators and enumerations into lazy IEnumerable sequences for foreach; elements are
 * pulled only as the loop asks, and the source is consumed once.
 */
using System.Collections;
using Java.Util;

namespace Frontend.Utils.JavaUtils
{
	public static class JavaExtensions
	{
		public static IEnumerable GetEnumerator(this IIterator iterator)
		{
			while (iterator.HasNext)
				yield return iterator.Next();
		}

		public static IEnumerable GetEnumerator(this IEnumeration enumeration)
		{
			while (enumeration.HasMoreElements)
				yield return enumeration.NextElement();
		}
	}
}
