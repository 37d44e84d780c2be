/*
 * One application's abbreviation, display name and design file collection.
 */
namespace Sage.Business.Reporting
{
	public interface IAppDesignInfoCollection
	{
		string AppAbbrev { get; }
		string DisplayName { get; }
		IDesignInfoCollection DesignInfoCollection { get; }
	}
}
