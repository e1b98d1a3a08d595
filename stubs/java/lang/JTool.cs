// Stand-in for the java layer's multi-dimensional "new": jagged arrays of the given sizes.
using System;

namespace java.lang
{
	public static class JTool
	{
		// MakeArray<int[][]>(new[] { 3, 2 }) gives an int[3][] whose entries are int[2].
		public static T MakeArray<T>(int[] dims)
		{
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static Array Make(Type type, int[] dims, int depth)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, dims[depth]);
			if (depth + 1 < dims.Length && element.IsArray)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Make(element, dims, depth + 1), i);
				}
			}
			return array;
		}
	}
}
