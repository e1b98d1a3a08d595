// Stand-in for the java layer's Vector: a growable list of objects.
using System.Collections.Generic;

namespace java.util
{
	/// <summary>
	/// This list takes no lock, unlike Java's Vector, whose methods are synchronized.
	/// </summary>
	public class Vector
	{
		private readonly List<object> items_ = new List<object>();

		public int Size()
		{
			return items_.Count;
		}
		public object ElementAt(int index)
		{
			return items_[index];
		}
		public void AddElement(object obj)
		{
			items_.Add(obj);
		}
		public void RemoveElementAt(int index)
		{
			items_.RemoveAt(index);
		}
		public void SetElementAt(object obj, int index)
		{
			items_[index] = obj;
		}
		public void RemoveAllElements()
		{
			items_.Clear();
		}
	}
}
