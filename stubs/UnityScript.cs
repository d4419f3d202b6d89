// Stand-in for UnityScript's runtime (UnityScript.Lang): its Array, a list of objects, with the
// members the scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public void Unshift(object value) => items.Insert(0, value);
		public object Pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
		public void Clear() => items.Clear();
	}
}
