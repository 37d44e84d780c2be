using System;
using System.Xml.XPath;
using Sage.Xml;

namespace Sage.Activation
{
	public sealed class TypeFactory
	{
		private TypeFactory()
		{
		}

		/// <summary>
		/// Creates an instance of the type named, assembly-qualified, in the Type attribute of the iterator's current node.
		/// </summary>
		public static object CreateObject(XPathNodeIterator iterator)
		{
			string typeName = XPathHelper.GetRequiredAttribute(iterator, "Type");
			return Activator.CreateInstance(Type.GetType(typeName, true));
		}
	}
}
