// Stand-in for the Java class java.lang.String: wraps a .NET string.
namespace java.lang
{
	public class String
	{
		readonly string m_value;

		public String(string value) { m_value = value ?? ""; }

		public override bool Equals(object o) { return o is String s && s.m_value == m_value; }

		public override int GetHashCode() { return m_value.GetHashCode(); }

		public override string ToString() { return m_value; }
	}
}
