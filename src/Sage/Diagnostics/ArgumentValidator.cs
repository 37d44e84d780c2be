/*
 * Holds static guards that throw ArgumentException for a null or zero-length string and
 * ArgumentNullException for a null reference, naming the source and the argument in the message.
 */
using System;

namespace Sage.Diagnostics
{
	public sealed class ArgumentValidator
	{
		private ArgumentValidator()
		{
		}

		public static void ValidateNonEmptyString(string value, string name, string source)
		{
			if (value == null || value.Length == 0)
			{
				throw new ArgumentException(string.Format("{0}: '{1}' must not be empty.", source, name), name);
			}
		}

		public static void ValidateNonNullReference(object value, string name, string source)
		{
			if (value == null)
			{
				throw new ArgumentNullException(name, string.Format("{0}: '{1}' must not be null.", source, name));
			}
		}
	}
}
