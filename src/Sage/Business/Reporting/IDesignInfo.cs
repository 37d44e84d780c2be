/*
 * One design's title and the submenu it is listed under.
 */
namespace Sage.Business.Reporting
{
	public interface IDesignInfo
	{
		string SubMenu { get; }
		string Title { get; }
	}
}
