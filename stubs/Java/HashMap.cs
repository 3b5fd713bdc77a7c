// Stand-in for the Java class java.util.HashMap: a map that keeps insertion order and prints as {k=v, k=v}.
using System.Collections.Generic;
using System.Linq;

namespace java.util
{
	public class HashMap
	{
		readonly List<KeyValuePair<object, object>> m_entries = new List<KeyValuePair<object, object>>();

		// Returns the value the key held before, or null.
		public object put(object key, object value)
		{
			for (int i = 0; i < m_entries.Count; i++)
			{
				if (object.Equals(m_entries[i].Key, key))
				{
					object old = m_entries[i].Value;
					m_entries[i] = new KeyValuePair<object, object>(key, value);
					return old;
				}
			}
			m_entries.Add(new KeyValuePair<object, object>(key, value));
			return null;
		}

		public override string ToString() { return "{" + string.Join(", ", m_entries.Select(e => e.Key + "=" + e.Value)) + "}"; }
	}
}
