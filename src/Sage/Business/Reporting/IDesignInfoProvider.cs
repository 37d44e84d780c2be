namespace Sage.Business.Reporting
{
	/// <summary>
	/// Supplies the applications' Inquiry menu and Info Assistant designs.
	/// </summary>
	public interface IDesignInfoProvider
	{
		bool UserFileExists(string appAbbreviation);
		IDesignInfoCollection DesignsFromAppAbbreviation(string appAbbreviation);
		/// <summary>
		/// Info Assistant lists one application folder per entry, in array order.
		/// </summary>
		IAppDesignInfoCollection[] InstalledDesigns();
	}
}
