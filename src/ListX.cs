using System.Collections.Generic;

/// <summary>
/// A list whose + joins two lists into a new one.
/// </summary>
public class ListX<T> : List<T>
{
	public static ListX<T> operator +(ListX<T> a, ListX<T> b)
	{
		ListX<T> result = new ListX<T>();
		result.AddRange(a);
		result.AddRange(b);
		return result;
	}
}
