// Stand-in for the applications' report info provider (outside code, not part of the Desktop):
// reads each application's report menu from <APP>.reports.xml in the folder in DESKTOP_DATA.
using System.IO;
using Sage.Business.Reporting;

namespace Stubs
{
	public class ReportInfoProvider : IReportInfoProvider
	{
		private const string ReportFileSuffix = ".reports.xml";

		public bool HasReportElements(string appAbbreviation)
		{
			return File.Exists(DataFile.PathOf(appAbbreviation + ReportFileSuffix));
		}

		public IReportElementInfoCollection GetReportElements(string appAbbreviation)
		{
			return new DataFile(appAbbreviation + ReportFileSuffix);
		}
	}
}
