using Sage.UI.AppShell;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// Supplies the tasks of a TaskInfoProviderFolder.
	/// </summary>
	public interface ITaskInfoProvider
	{
		void Initialize(IAppShell appShell);
		void Load(TaskInfoList taskInfoList);
		/// <summary>
		/// Sending this message ID makes the folder reload its task list.
		/// </summary>
		string InfoChangedMessageId { get; }
	}
}
