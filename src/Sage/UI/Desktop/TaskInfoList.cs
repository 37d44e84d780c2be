using System.Collections;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// The ITaskInfo list an ITaskInfoProvider fills.
	/// </summary>
	public class TaskInfoList
	{
		private ArrayList _taskList = new ArrayList();

		public ArrayList TaskList
		{
			get { return _taskList; }
		}
	}
}
