/*
 * Checks that an Info Assistant folder lists one subfolder per designs file, in file name order.
 * It rebuilds that list when IA.UpdateAppList is broadcast and refreshes one application's
 * subfolder after its file is written on disk.
 */
using System.Threading;
using System.Xml;
using Sage.UI.Desktop;
using Xunit;

namespace Tests
{
	public class InfoAssistantTaskFolderTests : DesktopTestBase
	{
		[Fact]
		public void ListsAFolderPerDesignFileAndReloadsOnItsMessageAndOnAFileWrite()
		{
			Write("AP.designs.xml", "<Designs DisplayName=\"Accounts Payable\" TaskBaseId=\"5000\"><Design Title=\"Open Invoices\" SubMenu=\"\"/></Designs>");
			Write("JC.designs.xml", "<Designs DisplayName=\"Job Cost\" TaskBaseId=\"6000\"><Design Title=\"Job Status\" SubMenu=\"\"/></Designs>");
			// The IA abbreviation and Info Assistant name give the IA.UpdateAppList message and
			// the Info Assistant prefix of the long names asserted below.
			string definition = Definition("InfoAssistantTaskFolder", "DesignInfoProvider").Replace("\"AP\"", "\"IA\"").Replace("Accounts Payable", "Info Assistant");
			TaskFolderBase folder = Load(new InfoAssistantTaskFolder(), definition);

			Assert.Equal(2, folder.SubElements.Count);
			ITaskElementCollection app = (ITaskElementCollection)folder.SubElements[0];
			Assert.Equal("Accounts Payable", app.Name);
			XmlElement task = TaskInfo(app.SubElements[0]);
			Assert.Equal("AP - Open Invoices", task.GetAttribute("TaskArguments"));
			Assert.Equal("Info Assistant > AP > Open Invoices", task.GetAttribute("LongName"));

			Write("GL.designs.xml", "<Designs DisplayName=\"General Ledger\" TaskBaseId=\"7000\"><Design Title=\"Trial Balance\" SubMenu=\"\"/></Designs>");
			Send("IA.UpdateAppList", _shell);
			Assert.Equal(1, _changes);
			Assert.Equal("General Ledger", folder.SubElements[1].Name);

			// After the sorted reload, AP, GL, JC, the Job Cost subfolder sits at index 2.
			app = (ITaskElementCollection)folder.SubElements[2];
			app.FolderContentsChanged += delegate { _changes++; };
			Write("JC.designs.xml", "<Designs DisplayName=\"Job Cost\" TaskBaseId=\"6000\"><Design Title=\"Job Status\" SubMenu=\"\"/><Design Title=\"Costs\" SubMenu=\"\"/></Designs>");
			// The wait gives the watcher time to see the write and the folder time to reload
			// before the count is checked.
			Thread.Sleep(2500);
			Assert.Equal(2, _changes);
			Assert.Equal("Costs", app.SubElements[1].Name);
		}
	}
}
