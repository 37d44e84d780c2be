/*
 * Gives indexed, read-only access to report element infos, with Count as a method.
 */
namespace Sage.Business.Reporting
{
	public interface IReportElementInfoCollection
	{
		int Count();
		IReportElementInfo this[int index] { get; }
	}
}
