/*
 * Checks the Inquiry menu folder built from an application's designs file. It covers the
 * attributes of each design task, submenu folders, report features for other task bases, and an
 * empty folder when there is no user file. It also covers one reload for a burst of writes, a
 * second reload for a write made during a reload, and the exceptions for a bad folder or provider.
 */
using System;
using System.Threading;
using System.Xml;
using Sage.UI.Desktop;
using Xunit;

namespace Tests
{
	public class InqMnuMonitorTaskFolderTests : DesktopTestBase
	{
		private const string Designs = "<Designs DisplayName=\"Accounts Payable\" TaskBaseId=\"{0}\"><Design Title=\"Open Invoices\" SubMenu=\"\"/><Design Title=\"Aging\" SubMenu=\"Analysis\"/>{1}</Designs>";

		private TaskFolderBase LoadInquiryMenu(string appAbbreviation)
		{
			return Load(new InqMnuMonitorTaskFolder(), Definition("InqMnuMonitorTaskFolder", "DesignInfoProvider").Replace("\"AP\"", "\"" + appAbbreviation + "\""));
		}

		[Fact]
		public void ListsTheDesignsAndASubMenuFolder()
		{
			Write("AP.designs.xml", string.Format(Designs, 5000, string.Empty));
			TaskFolderBase folder = LoadInquiryMenu("AP");

			Assert.Equal(2, folder.SubElements.Count);
			XmlElement task = TaskInfo(folder.SubElements[0]);
			// The id joins TaskBaseId, AP twice and the title without spaces: 5000, AP, AP and
			// Open Invoices give 5000:AP:AP:OpenInvoices.
			Assert.Equal("5000:AP:AP:OpenInvoices", task.GetAttribute("ID"));
			Assert.Equal("Accounts Payable > Open Invoices", task.GetAttribute("LongName"));
			Assert.Equal("Opens Accounts Payable > Open Invoices", task.GetAttribute("Description"));
			Assert.Equal("Open Invoices", task.GetAttribute("TaskArguments"));
			// With TaskBaseId 5000 the feature ends in .Inq; the next test shows 6000 ending in
			// .Report.
			Assert.Equal("5000,AP - Open Invoices.Inq", task["SecurityInfo"].GetAttribute("FeatureID"));
			Assert.Equal("AP", task["ExtendedTaskData"].GetAttribute("App"));
			Assert.Equal("", task["ExtendedTaskData"].GetAttribute("SubMenu"));
			Assert.Equal("Open Invoices", task["ExtendedTaskData"].GetAttribute("Title"));

			ITaskElementCollection subMenu = (ITaskElementCollection)folder.SubElements[1];
			Assert.Equal("Analysis", subMenu.Name);
			Assert.Equal("Accounts Payable > Analysis > Aging", TaskInfo(subMenu.SubElements[0]).GetAttribute("LongName"));

			// Without a Description template, the description falls back to the long name.
			TaskFolderBase withoutDescription = Load(new InqMnuMonitorTaskFolder(), Definition("InqMnuMonitorTaskFolder", "DesignInfoProvider").Replace(" Description=\"Opens {0}\"", string.Empty));
			Assert.Equal("Accounts Payable > Open Invoices", TaskInfo(withoutDescription.SubElements[0]).GetAttribute("Description"));
		}

		[Fact]
		public void MarksOtherTaskBasesAsReportsAndListsNothingWithoutAUserFile()
		{
			Write("JC.designs.xml", string.Format(Designs, 6000, string.Empty));

			XmlElement task = TaskInfo(LoadInquiryMenu("JC").SubElements[0]);
			Assert.Equal("6000,JC - Open Invoices.Report", task["SecurityInfo"].GetAttribute("FeatureID"));
			// There is no GL.designs.xml, so the GL folder loads with no elements instead of
			// failing.
			Assert.Empty(LoadInquiryMenu("GL").SubElements);
		}

		[Fact]
		public void ReloadsOnceForABurstOfWrites()
		{
			Write("AP.designs.xml", string.Format(Designs, 5000, string.Empty));
			TaskFolderBase folder = LoadInquiryMenu("AP");

			Write("AP.designs.xml", string.Format(Designs, 5000, "<Design Title=\"Cash\" SubMenu=\"\"/>"));
			// The second write comes 400 ms after the first, and the single counted change shows
			// both writes are picked up by one reload that already sees Vendors.
			Thread.Sleep(400);
			Write("AP.designs.xml", string.Format(Designs, 5000, "<Design Title=\"Cash\" SubMenu=\"\"/><Design Title=\"Vendors\" SubMenu=\"\"/>"));
			Thread.Sleep(2500);

			Assert.Equal(1, _changes);
			// Vendors is at index 3, after Open Invoices, the Analysis folder and Cash.
			Assert.Equal("Vendors", folder.SubElements[3].Name);
		}

		[Fact]
		public void ReloadsAgainForAWriteMadeWhileItReloads()
		{
			Write("AP.designs.xml", string.Format(Designs, 5000, string.Empty));
			TaskFolderBase folder = LoadInquiryMenu("AP");
			// On the first reload the handler writes the file again and sleeps, so the write lands
			// while that reload runs; the folder must reload once more to show Cash.
			folder.FolderContentsChanged += delegate
			{
				if (_changes == 1)
				{
					Write("AP.designs.xml", string.Format(Designs, 5000, "<Design Title=\"Cash\" SubMenu=\"\"/>"));
					Thread.Sleep(500);
				}
			};

			Write("AP.designs.xml", string.Format(Designs, 5000, string.Empty));
			Thread.Sleep(3500);

			Assert.Equal(2, _changes);
			Assert.Equal("Cash", folder.SubElements[2].Name);
		}

		/// <summary>
		/// A folder that does not exist throws ArgumentException; a report provider where a design
		/// provider is expected throws NullReferenceException.
		/// </summary>
		[Theory]
		[InlineData("%DESKTOP_DATA%", "/no/such/folder", typeof(ArgumentException))]
		[InlineData("Stubs.DesignInfoProvider", "Stubs.ReportInfoProvider", typeof(NullReferenceException))]
		public void RejectsAMissingFolderOrAProviderOfAnotherKind(string part, string replacement, Type exception)
		{
			Write("AP.designs.xml", string.Format(Designs, 5000, string.Empty));
			string definition = Definition("InqMnuMonitorTaskFolder", "DesignInfoProvider").Replace(part, replacement);

			Assert.Throws(exception, delegate
			{
				Load(new InqMnuMonitorTaskFolder(), definition);
			});
		}
	}
}
