using System;
using System.Xml.XPath;

namespace Sage.Xml
{
	public sealed class XPathHelper
	{
		private XPathHelper()
		{
		}

		/// <summary>
		/// Returns the attribute of the iterator's current node; it must be there and not be empty.
		/// </summary>
		public static string GetRequiredAttribute(XPathNodeIterator iterator, string name)
		{
			string value = iterator.Current.GetAttribute(name, string.Empty);
			if (value.Length == 0)
			{
				throw new ArgumentException(string.Format("The required attribute '{0}' is missing or empty on the node <{1}>.", name, iterator.Current.Name), name);
			}
			return value;
		}
	}
}
