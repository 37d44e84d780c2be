using System.Text;

namespace Sage.Xml
{
	public sealed class XmlStringEscape
	{
		private XmlStringEscape()
		{
		}

		/// <summary>
		/// Escapes the characters that Xml reserves: &amp; &lt; &gt; &quot; and &apos;.
		/// </summary>
		public static string Escape(string value)
		{
			StringBuilder sb = new StringBuilder(value);
			sb.Replace("&", "&amp;");
			sb.Replace("<", "&lt;");
			sb.Replace(">", "&gt;");
			sb.Replace("\"", "&quot;");
			sb.Replace("'", "&apos;");
			return sb.ToString();
		}
	}
}
