/*
 * Serves as the base for task folders. InitializeFromXml stores the shell and the folder's
 * TaskInfo Xml, then runs the subclass's LoadFromXml. SubElements loads the children lazily
 * through the subclass's LoadSubElements. OnFolderContentsChanged drops them and raises
 * FolderContentsChanged, so a handler that reads SubElements gets a fresh load. Tasks made from
 * TaskElement children come from a per-folder factory that returns the same TaskReference for
 * identical Xml strings.
 */
using System;
using System.Collections;
using System.Xml;
using Sage.UI.AppShell;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// A folder of the Desktop's task tree, defined by a &lt;TaskInfo&gt; Xml task definition.
	/// </summary>
	public abstract class TaskFolderBase : ITaskElementCollection, ITaskElementInitialize
	{
		#region protected: members
		protected string _xmlTaskDefinition;
		protected IAppShell _appshell;
		protected TaskElements _subTaskElements;
		protected string _name;
		protected ArrayList _tasks = new ArrayList();
		#endregion

		#region private: members
		private TaskReferenceFactory _taskReferenceFactory = new TaskReferenceFactory();
		#endregion

		#region ITaskElementCollection Implementation
		public event EventHandler FolderContentsChanged;

		public string ID
		{
			get
			{
				// The ID is parsed from the definition on every read, and a root other than
				// TaskInfo gives an empty string.
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(_xmlTaskDefinition);
				XmlElement taskInfo = doc.SelectSingleNode("/TaskInfo") as XmlElement;
				return taskInfo == null ? string.Empty : taskInfo.GetAttribute("ID");
			}
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Xml
		{
			get { return _xmlTaskDefinition; }
		}

		public TaskElements SubElements
		{
			get
			{
				if (_subTaskElements == null)
				{
					LoadSubElements();
				}
				return _subTaskElements;
			}
		}
		#endregion

		#region ITaskElementInitialize Implementation
		public void InitializeFromXml(IAppShell appShell, string xml)
		{
			// Both are stored before LoadFromXml because the subclass may read them there.
			_appshell = appShell;
			_xmlTaskDefinition = xml;
			LoadFromXml();
		}
		#endregion

		#region protected: methods
		protected abstract void LoadFromXml();

		protected abstract void LoadSubElements();

		/// <summary>
		/// Adds a task for each TaskElement child of the definition's TaskInfo node.
		/// </summary>
		protected void LoadSubElementsFromXml()
		{
			// _subTaskElements must already exist when this is called, since this method only
			// appends to it.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(_xmlTaskDefinition);
			foreach (XmlNode taskElement in doc.SelectNodes("/TaskInfo/TaskElement"))
			{
				_subTaskElements.Add(TaskReferenceFactory.CreateTask(taskElement.OuterXml));
			}
		}

		protected void OnFolderContentsChanged()
		{
			_subTaskElements = null;
			if (FolderContentsChanged != null)
			{
				FolderContentsChanged(this, EventArgs.Empty);
			}
		}

		protected TaskReferenceFactory TaskReferenceFactory
		{
			get { return _taskReferenceFactory; }
		}
		#endregion
	}
}
