using System;

namespace Sage.Configuration
{
	public sealed class Paths
	{
		private Paths()
		{
		}

		/// <summary>
		/// Expands the %NAME% environment variables of the url; a file: url becomes its local path.
		/// </summary>
		public static string ResolveUrl(string url)
		{
			string expanded = Environment.ExpandEnvironmentVariables(url);
			if (expanded.StartsWith("file:"))
			{
				return new Uri(expanded).LocalPath;
			}
			return expanded;
		}
	}
}
