/*
 * One report's submenu, title, identifier, file path and activity.
 */
namespace Sage.Business.Reporting
{
	public interface IReportElementInfo
	{
		string SubMenu { get; }
		string Title { get; }
		string ID { get; }
		string FilePath { get; }
		string ActivityId { get; }
	}
}
