/*
 * A provider task's name, security identifier and numeric task number.
 */
namespace Sage.UI.Desktop
{
	public interface ITaskInfo
	{
		string TaskName { get; }
		string SecurityID { get; }
		int TimberlineTaskID { get; }
	}
}
