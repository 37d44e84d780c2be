/*
 * Runs Program.Main on a desktop definition with redirected console input and captures what it
 * prints. The sample desktop must print its folders, then print AP Reports again after
 * ReportMenuChange is read from input. A folder whose type cannot load is reported by name while
 * the others still print.
 */
using System;
using System.IO;
using Sage.UI.Desktop;
using Xunit;

namespace Tests
{
	public class ProgramTests : DesktopTestBase
	{
		private string Run(string definitionPath, string input)
		{
			StringWriter output = new StringWriter();
			// Console is redirected before Main runs, so its reads and writes go through these
			// readers and writers.
			Console.SetOut(output);
			Console.SetIn(new StringReader(input));
			Program.Main(new string[] { definitionPath });
			return output.ToString();
		}

		[Fact]
		public void PrintsTheSampleDesktopAndAFolderAgainWhenItsMessageChangesIt()
		{
			// Four levels above the test output folder is taken as the root holding stubs/data and
			// src/DESKTOP.
			string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../");
			Environment.SetEnvironmentVariable("DESKTOP_DATA", Path.Combine(root, "stubs/data"));

			string output = Run(Path.Combine(root, "src/DESKTOP/Desktop/Desktop.xml"), "ReportMenuChange\n");

			Assert.Contains("Tool Access\n  Enter Invoices  <TaskElement>", output);
			Assert.Contains("AP Inquiry\n  Open Invoices  <TaskElement>", output);
			Assert.Contains("Info Assistant\n  Accounts Payable\n    Open Invoices  <TaskElement>", output);
			Assert.Contains("  Checks\n    Check Register  <TaskElement>", output);
			// Splitting on the heading counts it: two AP Reports headings mean the folder printed
			// once at start and once after the message.
			Assert.Equal(2, output.Split(new string[] { "AP Reports\n" }, StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void ReportsAFolderThatFailsAndPrintsTheOthers()
		{
			Write("tasks.xml", "<Tasks><Task Name=\"Print Checks\" SecurityID=\"PrintChecks\" TimberlineTaskID=\"102\"/></Tasks>");
			Write("desktop.xml", "<Desktop><TaskInfo Type=\"Sage.UI.Desktop.Missing, DesktopTaskProviders\" Name=\"Broken\"/>"
				+ Definition("TaskInfoProviderFolder, DesktopTaskProviders", "TaskInfoProvider") + "</Desktop>");

			string output = Run(Path.Combine(_folder, "desktop.xml"), string.Empty);

			Assert.StartsWith("Broken: ", output);
			Assert.Contains("Sage.UI.Desktop.Missing", output);
			Assert.Contains("Folder\n  Print Checks  <TaskElement>", output);
		}
	}
}
