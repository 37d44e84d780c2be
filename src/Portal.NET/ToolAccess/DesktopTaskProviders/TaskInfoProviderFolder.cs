/*
 * Builds a task folder whose child tasks come from a provider object named inside the folder's XML
 * definition. LoadFromXml reads the TaskInfo attributes, creates the provider from the
 * DynamicProvider node, has it fill a TaskInfoList, and registers for the provider's change
 * message on the shell's BROADCAST dispatcher. LoadSubElements then turns each listed task into a
 * task object by writing its values onto a copy of the DynamicProvider/TaskElement template. When
 * the change message arrives, the definition is reloaded and folder listeners are told the
 * contents changed.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Sage.Xml;
using Sage.Activation;
using Sage.Messaging;
using Sage.Diagnostics;
using Sage.UI.AppShell;

namespace Sage.UI.Desktop
{
	public class TaskInfoProviderFolder : TaskFolderBase
	{
		#region protected: members
		/// <summary>
		/// Parses the whole definition again on every get, so each loop pass in LoadSubElements
		/// works on its own template string; throws ArgumentException when the TaskElement node is
		/// absent.
		/// </summary>
		protected string TaskTemplateNodeXml
		{
			get
			{
				//this will extract the TaskElement sub-node to use as the Xml task template
				XmlDocument taskTemplateDoc = new XmlDocument();
		
				taskTemplateDoc.Load( new StringReader(_xmlTaskDefinition) );
				XmlNode taskTemplateNode = taskTemplateDoc.SelectSingleNode("//DynamicProvider/TaskElement");
				
				if (taskTemplateNode == null)
				{
					throw new System.ArgumentException(
						string.Format("No DynamicProvider/TaskElement template sub-node in the Xml task definition\n{0}",
						Xml));
				}

				return taskTemplateNode.OuterXml;
		}
		}
		#endregion

		#region protected: methods
		protected override void LoadFromXml()
		{
			// The root element must be TaskInfo, and its AppAbbreviation, DisplayName and Name
			// attributes are read as required values.
			XPathNavigator nav = new XPathDocument(new StringReader(_xmlTaskDefinition)).CreateNavigator();
			XPathNodeIterator iterator = nav.Select("/TaskInfo");

			if (iterator.MoveNext() == false)
			{
				throw new System.ArgumentException( 
					string.Format("No TaskInfo node in the Xml task definition:\n{0}", Xml) );
			}
	
			_appAbbrev = XPathHelper.GetRequiredAttribute(iterator, "AppAbbreviation");
			_displayName = XPathHelper.GetRequiredAttribute(iterator, "DisplayName");
			Name = XPathHelper.GetRequiredAttribute(iterator, "Name");

			// Only the first DynamicProvider child is used; its navigator is what the type factory
			// builds the provider from.
			XPathNodeIterator itr = iterator.Current.Select("DynamicProvider");
			if (itr.MoveNext() == false)
			{
				throw new System.ArgumentException( 
					string.Format("No DynamicProvider sub-node in the Xml task definition:\n{0}", Xml) );
			}

			//create the provider
			CreateAndInitializeTaskInfoList(itr);
		}
		#endregion

		#region helpers
		/// <summary>
		/// Whitespace is removed from the joined result, so "AP" and "Post 01" give "AP:Post01".
		/// </summary>
		protected static string MakeTaskID(string appAbbreviation, string securityID)
		{
			return RemoveWhiteSpace(
							string.Format("{0}:{1}", appAbbreviation, securityID));
		}
		/// <summary>
		/// For example, "Payables" and "Enter Invoice" give "Payables &gt; Enter Invoice".
		/// </summary>
		protected static string MakeLongName(string displayName, string taskName)
		{
			return string.Format("{0} > {1}", displayName, taskName);
		}
		private static string RemoveWhiteSpace(string strVal)
		{
			StringBuilder strBuild = new StringBuilder(string.Empty);
			foreach (char ch in strVal)
			{
				if (!char.IsWhiteSpace(ch))
				{
					strBuild = strBuild.Append(ch);
				}
			}

			return strBuild.ToString();
		}

		#endregion

		#region helper methods
		protected override void LoadSubElements()
		{
			// Sub-tasks can be built only once per instance; a second call throws because the
			// collection is already set.
			if (_subTaskElements != null)
			{
				//protect against multiple initialization
				throw new InvalidOperationException( "Double initializing Sub Tasks" );
			}

			_subTaskElements = new TaskElements();
			foreach ( ITaskInfo curTask in _taskInfoList.TaskList)
			{
				string taskID = MakeTaskID(_appAbbrev, curTask.SecurityID);
				string longName = MakeLongName(_displayName, curTask.TaskName);

				//this approach uses the Xml string to create the ITask object
				XmlAttributeWriter writer = new XmlAttributeWriter( TaskTemplateNodeXml );

				// The first four values go on the template's TaskInfo element, while FeatureID
				// goes on SecurityInfo found anywhere in the template.
				writer.WriteAttribute("/TaskElement/TaskInfo", "TimberlineTaskID", Convert.ToString(curTask.TimberlineTaskID) );
				writer.WriteAttribute("/TaskElement/TaskInfo", "ShortName", curTask.TaskName);
				writer.WriteAttribute("/TaskElement/TaskInfo", "LongName", longName);
				writer.WriteAttribute("/TaskElement/TaskInfo", "ID", taskID);
				writer.WriteAttribute("//SecurityInfo", "FeatureID", curTask.SecurityID);

				ITask newTask = TaskReferenceFactory.CreateTask( writer.ToString() );
				_subTaskElements.Add(newTask);
			}
		}
		#endregion

		#region private: members
		private string _messageID = string.Empty;
		#endregion

		#region private: helper methods
		/// <summary>
		/// The provider must be initialized with the shell before Load, and each call replaces the
		/// list, so a reload drops the earlier entries.
		/// </summary>
		private void CreateAndInitializeTaskInfoList(XPathNodeIterator itr)
		{
			//Get the ITaskInfoProvider object
			ITaskInfoProvider provider = (ITaskInfoProvider) TypeFactory.CreateObject(itr);

			if (provider == null)
			{
				throw new System.NullReferenceException( 
					string.Format("Could not create IDesignInfoProvider from: {0}", _xmlTaskDefinition) );
			}

			//initialize the provider
			provider.Initialize(_appshell);

			//load the task infos
			_taskInfoList = new TaskInfoList();
			provider.Load(_taskInfoList);

			//register a message handler to receive notifications from the dynamic display provider
			InitializeMessageHandler(provider.InfoChangedMessageId);
		}

		private void InitializeMessageHandler(string messageID)
		{
			ArgumentValidator.ValidateNonEmptyString(messageID, "messageID", "TaskInfoProviderFolder");

			// Only the first message ID is registered, so reloads that come through here again do
			// not register the handler twice.
			if (_messageID == string.Empty)
			{
				_messageID = messageID;

				//register a delegate for the info changed message			
				ArgumentValidator.ValidateNonNullReference(_appshell, "appShell", "TaskInfoProviderFolder");
				IMessageTargetDispatchers mtd = (IMessageTargetDispatchers)_appshell;

				IMessageTargetDispatcher broadCastTarget = mtd["BROADCAST"];
				// The handler is bound by its method name, so renaming OnFolderInfoChanged breaks
				// notification.
				broadCastTarget.RegisterMessageTargetDelegate(_messageID, this, "OnFolderInfoChanged");
			}
		}
		/// <summary>
		/// Both arguments are ignored; the folder rebuilds its provider and task list from the
		/// stored definition, then raises the contents-changed event.
		/// </summary>
		private void OnFolderInfoChanged(string xmlTypeDescriptor, object argument)
		{
			LoadFromXml();
			OnFolderContentsChanged();
		}
		#endregion

		#region private: members
		private string _appAbbrev;
		private string _displayName;
		private TaskInfoList _taskInfoList;
		#endregion

	}
}
