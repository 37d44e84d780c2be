/*
 * Checks the report folder built from AP.reports.xml. A static Setup task from the definition
 * comes first, and the reports are nested into folders by their backslash-separated SubMenu paths.
 * The folder reloads when ReportMenuChange is broadcast with a form as its argument, but not with
 * any other argument.
 */
using System.Xml;
using Sage.UI.Desktop;
using Xunit;

namespace Tests
{
	public class ReportTaskFolderTests : DesktopTestBase
	{
		/// <summary>
		/// Only SubMenu paths under Reports are listed, with Reports itself mapping to this folder;
		/// Other and ReportsArchive, although the latter shares the text prefix, leave three top
		/// elements.
		/// </summary>
		private const string Reports = "<Reports>{0}<Report ID=\"101\" Title=\"Invoice List\" SubMenu=\"Reports\" FilePath=\"list.rpt\" ActivityId=\"AP.List\"/>"
			+ "<Report ID=\"102\" Title=\"Register\" SubMenu=\"Reports\\Checks\" FilePath=\"reg.rpt\" ActivityId=\"AP.Reg\"/>"
			+ "<Report ID=\"103\" Title=\"Monthly Checks\" SubMenu=\"Reports\\Checks\\Monthly\" FilePath=\"month.rpt\" ActivityId=\"AP.Month\"/>"
			+ "<Report ID=\"107\" Title=\"Year End\" SubMenu=\"Reports\\Checks\\Yearly\\Q4\" FilePath=\"year.rpt\" ActivityId=\"AP.Year\"/>"
			+ "<Report ID=\"104\" Title=\"Audit\" SubMenu=\"Other\" FilePath=\"audit.rpt\" ActivityId=\"AP.Audit\"/>"
			+ "<Report ID=\"106\" Title=\"Old Invoices\" SubMenu=\"ReportsArchive\" FilePath=\"old.rpt\" ActivityId=\"AP.Old\"/></Reports>";

		private TaskFolderBase LoadReports()
		{
			Write("AP.reports.xml", string.Format(Reports, string.Empty));
			// Adds a static Setup task before the provider, and the folder lists it first.
			string definition = Definition("ReportTaskFolder", "ReportInfoProvider").Replace("<DynamicProvider", "<TaskElement><TaskInfo ID=\"AP:Setup\" ShortName=\"Setup\"/></TaskElement><DynamicProvider");
			return Load(new ReportTaskFolder(), definition);
		}

		[Fact]
		public void NestsTheReportsBySubMenu()
		{
			TaskFolderBase folder = LoadReports();

			Assert.Equal(3, folder.SubElements.Count);
			Assert.Equal("Setup", folder.SubElements[0].Name);
			XmlElement task = TaskInfo(folder.SubElements[1]);
			// The id joins folder ID F1, Report and report ID 101.
			Assert.Equal("F1:Report:101", task.GetAttribute("ID"));
			Assert.Equal("Accounts Payable > Reports > Invoice List", task.GetAttribute("LongName"));
			Assert.Equal("", task.GetAttribute("TaskArguments"));
			Assert.Equal("True", task.GetAttribute("Reinitialize"));
			Assert.Equal("0,AP - Invoice List.Report", task["SecurityInfo"].GetAttribute("FeatureID"));
			XmlElement extended = task["ExtendedTaskData"];
			Assert.Equal("AP|Reports|Invoice List|list.rpt|AP.List", string.Join("|", new string[] { extended.GetAttribute("App"), extended.GetAttribute("GroupPath"), extended.GetAttribute("Title"), extended.GetAttribute("ReportPath"), extended.GetAttribute("Activity") }));

			ITaskElementCollection checks = (ITaskElementCollection)folder.SubElements[2];
			Assert.Equal("Checks", checks.Name);
			// Checks holds Register at 0, then the Monthly and Yearly folders; Yearly in turn
			// holds a Q4 folder with Year End.
			ITaskElementCollection monthly = (ITaskElementCollection)checks.SubElements[1];
			Assert.Equal("Monthly", monthly.Name);
			Assert.Equal("Monthly Checks", monthly.SubElements[0].Name);
			Assert.Single(monthly.SubElements);
			ITaskElementCollection yearly = (ITaskElementCollection)checks.SubElements[2];
			Assert.Equal("Yearly", yearly.Name);
			Assert.Equal("Year End", ((ITaskElementCollection)yearly.SubElements[0]).SubElements[0].Name);
		}

		[Fact]
		public void ReloadsOnReportMenuChangeSentWithAForm()
		{
			TaskFolderBase folder = LoadReports();
			Write("AP.reports.xml", string.Format(Reports, "<Report ID=\"105\" Title=\"Vendors\" SubMenu=\"Reports\" FilePath=\"v.rpt\" ActivityId=\"AP.V\"/>"));

			// A string argument is ignored: there is no reload, and the count stays three although
			// the file gained Vendors.
			Send("ReportMenuChange", "not a form");
			Assert.Equal(0, _changes);
			Assert.Equal(3, folder.SubElements.Count);

			Send("ReportMenuChange", _shell);
			Assert.Equal(1, _changes);
			// Vendors is written first in the file, so it now comes right after Setup.
			Assert.Equal("Vendors", folder.SubElements[1].Name);
		}
	}
}
