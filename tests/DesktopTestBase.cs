/*
 * Gives each test a Desktop shell, a fresh temporary folder published as DESKTOP_DATA, and helpers
 * that write data files, load a folder definition, broadcast messages and count
 * FolderContentsChanged events. DESKTOP_DATA is process-wide, hence the assembly attribute that
 * stops tests from running in parallel.
 */
using System;
using System.IO;
using System.Xml;
using Sage.Messaging;
using Sage.UI.Desktop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A Desktop shell over a temporary DESKTOP_DATA folder, as the start joins the folders.
	/// </summary>
	public abstract class DesktopTestBase : IDisposable
	{
		protected DesktopShell _shell = new DesktopShell();
		protected string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		protected int _changes;

		protected DesktopTestBase()
		{
			Directory.CreateDirectory(_folder);
			Environment.SetEnvironmentVariable("DESKTOP_DATA", _folder);
		}

		public void Dispose()
		{
			_shell.Dispose();
			Directory.Delete(_folder, true);
		}

		protected static string Definition(string type, string provider)
		{
			// The doubled {{0}} survives string.Format as a literal {0} in the Description, which
			// the folder fills with each task's long name.
			return string.Format("<TaskInfo Type=\"Sage.UI.Desktop.{0}\" ID=\"F1\" Name=\"Folder\" AppAbbreviation=\"AP\" DisplayName=\"Accounts Payable\" Folder=\"%DESKTOP_DATA%\">"
				+ "<DynamicProvider Type=\"Stubs.{1}, Stubs\"><TaskElement><TaskInfo Description=\"Opens {{0}}\"><SecurityInfo/></TaskInfo></TaskElement></DynamicProvider></TaskInfo>", type, provider);
		}

		protected TaskFolderBase Load(TaskFolderBase folder, string definition)
		{
			folder.InitializeFromXml(_shell, definition);
			// Subscribed after InitializeFromXml, so _changes counts only later reloads.
			folder.FolderContentsChanged += new EventHandler(OnFolderContentsChanged);
			return folder;
		}

		protected void Write(string fileName, string xml)
		{
			File.WriteAllText(Path.Combine(_folder, fileName), xml);
		}

		protected void Send(string messageId, object argument)
		{
			((MessageTargetDispatcher)_shell["BROADCAST"]).Send(messageId, string.Empty, argument);
		}

		protected static XmlElement TaskInfo(ITaskElement task)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(task.Xml);
			return (XmlElement)doc.SelectSingleNode("/TaskElement/TaskInfo");
		}

		private void OnFolderContentsChanged(object sender, EventArgs arguments)
		{
			_changes++;
		}
	}
}
