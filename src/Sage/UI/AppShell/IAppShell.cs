namespace Sage.UI.AppShell
{
	/// <summary>
	/// The application shell that hosts the task folders and their providers.
	/// </summary>
	public interface IAppShell
	{
	}
}
