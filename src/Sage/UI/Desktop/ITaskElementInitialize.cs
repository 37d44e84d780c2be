/*
 * Sets an element up from its Xml definition inside an application shell.
 */
using Sage.UI.AppShell;

namespace Sage.UI.Desktop
{
	public interface ITaskElementInitialize
	{
		void InitializeFromXml(IAppShell appShell, string xml);
	}
}
