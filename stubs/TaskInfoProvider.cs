// Stand-in for the Tool Access task info provider of the applications (outside code, not part of the Desktop):
// reads its tasks from tasks.xml in the folder in DESKTOP_DATA.
using Sage.UI.AppShell;
using Sage.UI.Desktop;

namespace Stubs
{
	public class TaskInfoProvider : ITaskInfoProvider
	{
		public void Initialize(IAppShell appShell)
		{
		}

		public void Load(TaskInfoList taskInfoList)
		{
			taskInfoList.TaskList.AddRange(new DataFile("tasks.xml").Records);
		}

		public string InfoChangedMessageId
		{
			get { return "TaskInfoChanged"; }
		}
	}
}
