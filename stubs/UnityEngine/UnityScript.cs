// Stand-in for the scripts' runtime (UnityScript.Lang), with only the members that the scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>
	/// A growing list of any objects.
	/// </summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length => items.Count;

		public object this[int index] => items[index];

		public void Add(object item) => items.Add(item);
	}
}
