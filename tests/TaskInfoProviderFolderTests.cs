/*
 * Checks that a folder fed by the task info provider turns each tasks.xml entry into a task with
 * an id, names, task number and security feature. It reloads when the provider's TaskInfoChanged
 * message is broadcast and rejects broken definitions with ArgumentException.
 */
using System;
using System.Xml;
using Sage.UI.Desktop;
using Xunit;

namespace Tests
{
	public class TaskInfoProviderFolderTests : DesktopTestBase
	{
		private const string Tasks = "<Tasks><Task Name=\"Enter Invoices\" SecurityID=\"Enter Invoices\" TimberlineTaskID=\"101\"/>{0}</Tasks>";

		[Fact]
		public void ListsTheProviderTasksAndReloadsOnItsMessage()
		{
			Write("tasks.xml", string.Format(Tasks, string.Empty));
			TaskFolderBase folder = Load(new TaskInfoProviderFolder(), Definition("TaskInfoProviderFolder", "TaskInfoProvider"));

			Assert.Equal("Folder", folder.Name);
			XmlElement task = TaskInfo(folder.SubElements[0]);
			// The id joins the abbreviation and the task name without spaces: AP and Enter
			// Invoices give AP:EnterInvoices.
			Assert.Equal("AP:EnterInvoices", task.GetAttribute("ID"));
			Assert.Equal("Enter Invoices", task.GetAttribute("ShortName"));
			Assert.Equal("Accounts Payable > Enter Invoices", task.GetAttribute("LongName"));
			Assert.Equal("101", task.GetAttribute("TimberlineTaskID"));
			Assert.Equal("Enter Invoices", task["SecurityInfo"].GetAttribute("FeatureID"));

			Write("tasks.xml", string.Format(Tasks, "<Task Name=\"Print Checks\" SecurityID=\"PrintChecks\" TimberlineTaskID=\"102\"/>"));
			Send("TaskInfoChanged", _shell);

			Assert.Equal(1, _changes);
			Assert.Equal(2, folder.SubElements.Count);
			Assert.Equal("Print Checks", folder.SubElements[1].Name);
		}

		/// <summary>
		/// Each case breaks one required part: the TaskInfo element names, an empty Name, the
		/// DynamicProvider element, or its TaskElement template.
		/// </summary>
		[Theory]
		[InlineData("TaskInfo", "Folder")]
		[InlineData("Name=\"Folder\"", "Name=\"\"")]
		[InlineData("DynamicProvider", "Provider")]
		[InlineData("TaskElement", "Template")]
		public void RejectsABrokenDefinition(string part, string replacement)
		{
			Write("tasks.xml", string.Format(Tasks, string.Empty));
			string definition = Definition("TaskInfoProviderFolder", "TaskInfoProvider").Replace(part, replacement);

			Assert.Throws<ArgumentException>(delegate
			{
				TaskElements elements = Load(new TaskInfoProviderFolder(), definition).SubElements;
			});
		}
	}
}
