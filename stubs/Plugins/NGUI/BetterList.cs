// Stand-in for the NGUI UI toolkit: BetterList, the growable list the toolkit fills with geometry
// (the OnFill lists of a widget). Nothing is drawn here, so it only keeps what is added.
using System;

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }
}
