// Stand-in for the Prime31 plug-ins' shared helpers and REST kit namespace; not the real thing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace P31RestKit
{
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null)
				return "null";
			if (obj is string)
				return (string)obj;
			List<string> parts = new List<string>();
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				foreach (DictionaryEntry e in dict)
					parts.Add(e.Key + ": " + Describe(e.Value));
				return "{ " + string.Join(", ", parts) + " }";
			}
			IEnumerable list = obj as IEnumerable;
			if (list != null)
			{
				foreach (object o in list)
					parts.Add(Describe(o));
				return "[ " + string.Join(", ", parts) + " ]";
			}
			return obj.ToString();
		}
	}
}
