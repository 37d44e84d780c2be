namespace Sage.Business.Reporting
{
	/// <summary>
	/// Supplies the applications' report menus.
	/// </summary>
	public interface IReportInfoProvider
	{
		/// <summary>
		/// Both methods take an application abbreviation, such as AP.
		/// </summary>
		bool HasReportElements(string appAbbreviation);
		IReportElementInfoCollection GetReportElements(string appAbbreviation);
	}
}
