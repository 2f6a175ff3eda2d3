using System;
using System.Collections;
using System.Collections.Generic;

namespace Apex.DataStructures
{
	/// <summary>
	/// Exposes methods for indexing (retrieving) items.
	/// </summary>
	/// <typeparam name="T">Type of item to retrieve</typeparam>
	public interface IIndexable<T>
	{
		int count { get; }
		/// <summary>
		/// There is no setter, so callers can read items by index but cannot replace them through
		/// this interface.
		/// </summary>
		T this[int idx] { get; }
	}

	/// <summary>
	/// Exposes methods for sorting an <see cref="IList{T}"/> of items.
	/// </summary>
	/// <typeparam name="T">TType of item to sort</typeparam>
	public interface ISortable<T>
	{
		/// <summary>
		/// Sorts the items.
		/// </summary>
		void Sort();

		/// <summary>
		/// Sorts the items using the specified comparer.
		/// </summary>
		/// <param name="comparer"></param>
		void Sort(IComparer<T> comparer);

		/// <summary>
		/// Sorts the items from the specified index (item) to the specified length.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="length"></param>
		void Sort(int index, int length);

		/// <summary>
		/// Sorts the items from the specified index (item) to the specified length using the provided comparer.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="length"></param>
		/// <param name="comparer"></param>
		void Sort(int index, int length, IComparer<T> comparer);
	}

}
