/*
 * Builds a report menu tree from report elements returned by a report info provider. The root
 * starts at the submenu "Reports", creates the provider from its DynamicProvider node and loads
 * the elements if the application has any. LoadSubElements makes each element whose SubMenu equals
 * the folder's path a task. Each deeper backslash path becomes a child folder for the next level,
 * and the children share the element collection and processed-path list. A broadcast
 * "ReportMenuChange" message carrying a Form reloads the folder on that form's thread and reports
 * its contents changed.
 */
using System;
using Sage.UI.AppShell;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.Specialized;
using Sage.Business.Reporting;
using Sage.Messaging;
using System.Text;
using Sage.Xml;

namespace Sage.UI.Desktop
{
	public class ReportTaskFolder : TaskFolderBase
	{

		protected string _descriptionFormat;
		protected string _nodeAppAbbrev;
		protected string _taskAppAbbrev;
		protected string _displayName;
		/// <summary>
		/// On the root this is set when the provider reports elements; children receive the
		/// parent's value.
		/// </summary>
		protected bool _hasReportElements;
		protected IReportElementInfoCollection _reportInfoCollection;
		protected IReportInfoProvider _provider;
		/// <summary>
		/// Backslash-separated menu path this folder stands for; a report is a task here only when
		/// its SubMenu equals it exactly.
		/// </summary>
		protected string _subMenu = string.Empty;
		
		protected bool _isRootNode = true;
		protected string _title;
		/// <summary>
		/// Paths that already have a folder, shared by reference with the child folders this one
		/// builds.
		/// </summary>
		protected StringCollection _subMenusProcessed;
		protected readonly string RptMnuChange = "ReportMenuChange";
         
		/// <summary>
		/// The root begins at the path "Reports", so its tasks are the elements whose SubMenu is
		/// exactly "Reports".
		/// </summary>
		public ReportTaskFolder() : base()
		{
			this._subMenu = "Reports";
			this._subMenusProcessed = new StringCollection();
		}
		
		/// <summary>
		/// Child constructor: takes the definition and shell directly instead of being initialized
		/// from XML, and is named after title, the last path segment it stands for.
		/// </summary>
		public ReportTaskFolder(	string subMenu,
									IReportElementInfoCollection reportInfoCollection,
									StringCollection subMenusProcessed,
									bool hasReportElements,
									string taskAppAbbrev,
									string title,
									string xmlTaskDefinition,
									IAppShell appshell
									) : base()
		{
			this._subMenu               = subMenu;
			this._reportInfoCollection  = reportInfoCollection;
			this._subMenusProcessed     = subMenusProcessed;
			this._hasReportElements     = hasReportElements;
			this._taskAppAbbrev         = taskAppAbbrev;
			this._isRootNode            = false;
			this._title                 = title;
			this._name                  = title;
			this._xmlTaskDefinition		= xmlTaskDefinition;
			this._appshell              = appshell;

		}
        
        #region Task Creation
        
        /// <summary>
        /// Parsed again on each read, so every report task starts from the unmodified TaskElement
        /// template.
        /// </summary>
        protected string TaskTemplateNodeXml
        {
            get
            {
                //Load Xml from the XmlTaskInfo
                XmlDocument doc = new XmlDocument();
                doc.Load(new StringReader(_xmlTaskDefinition));

                // The node we need is a sub-node located at the absolute path: //DynamicProvider/TaskElement
                XmlNode selectedTaskElementNode = doc.SelectSingleNode("//DynamicProvider/TaskElement");
                if (selectedTaskElementNode == null)
                {
                    throw new ArgumentException(string.Format("No DynamicProvider/TaskElement template sub-node in the Xml task definition\n{0}",Xml));
                }

                // Return the OuterXml of the node in a string
                return selectedTaskElementNode.OuterXml;
            }
        }

        #endregion
        
        #region Xml Loading
        protected override void LoadFromXml()
        {
            // Registration waits until a shell is present; once it succeeds, the flag makes later
            // loads skip it.
            if (!_msgHandlerInitialized) InitializeMessageHandler();

            XPathNavigator nav = (new XPathDocument(new StringReader(_xmlTaskDefinition))).CreateNavigator();

            //Do some xml validation
            XPathNodeIterator nodeIterator = nav.Select("/TaskInfo");
            if (!nodeIterator.MoveNext())
            {
                throw new ArgumentException(string.Format("No TaskInfo node in the Xml task definition:\n{0}",Xml));
            }

            _nodeAppAbbrev = XPathHelper.GetRequiredAttribute(nodeIterator, "AppAbbreviation");
            if (_taskAppAbbrev == null)
            {
                // Filled from the XML only when no abbreviation was supplied.
                _taskAppAbbrev = _nodeAppAbbrev;
            }
            _displayName = XPathHelper.GetRequiredAttribute(nodeIterator, "DisplayName");

            XPathNodeIterator descIterator = nav.Select("//DynamicProvider/TaskElement/TaskInfo/@Description");
            if (descIterator.MoveNext())
            {
                _descriptionFormat = descIterator.Current.Value;
            }

			if (this._isRootNode)
			{	
   
                // Only the root reads its name and builds a provider; a reload through
                // FolderChangeHandler builds a new provider.
                this.Name = XPathHelper.GetRequiredAttribute(nodeIterator, "Name");

				//Populate the Task Collections from the design file.
				XPathNodeIterator dynamicProvider = nodeIterator.Current.Select("DynamicProvider");
				if (!dynamicProvider.MoveNext())
				{
					throw new ArgumentException(string.Format("No DynamicProvider sub-node in the Xml task definition\n{0}",Xml));
				}

				//Create the Report Info Provider
				_provider = Sage.Activation.TypeFactory.CreateObject(dynamicProvider) as IReportInfoProvider;

				if (_provider == null)
				{
					throw new NullReferenceException(string.Format("Could not create IReportInfoProvider from: {0}", _xmlTaskDefinition));
				}
				
				//parse the collection for info.
                if (_provider.HasReportElements(_taskAppAbbrev))
                {
                    // Without elements the collection stays unloaded, and the flag keeps
                    // LoadSubElements from reading it.
                    _hasReportElements = true;
                    _reportInfoCollection = _provider.GetReportElements(_taskAppAbbrev);
                }
			
			}
			else
			{
				// All we have to do is pop on the sub-menu name.
                this.Name = _title;
			}
		}

		#endregion

		#region ITaskElementCollection ITaskElement Implementation

      

        private void ResetRootNode()
        {
            if (_hasReportElements)
            {
                _reportInfoCollection = _provider.GetReportElements(_taskAppAbbrev);
                this._subMenusProcessed = new StringCollection();
            }
        }

        private void OnTaskVisabilityChanged(object sender, EventArgs arguments)
        {
            // Detaches from every task before clearing, so dropped tasks no longer call back, then
            // reports the change.
            foreach (ITask task in _tasks)
            {
                task.VisibleChanged -= new EventHandler(this.OnTaskVisabilityChanged);
            }
            _tasks.Clear();
           
            this.OnFolderContentsChanged();
        }

        protected override void LoadSubElements()
        {

			if (_subTaskElements != null)
			{
				// Sub-elements are built once; a second call throws.
				throw new InvalidOperationException("Double initializing Sub Tasks");
			}

			_subTaskElements = new TaskElements();

			if (_isRootNode) //If we are the root node.. Load the Xml Application Nodes
			{
				string allTheApps = _xmlTaskDefinition;

				LoadSubElementsFromXml();

				// Restores the definition saved above; children receive this value and read their
				// template from it.
				_xmlTaskDefinition = allTheApps; 
			}
            //if we have a design file, Load reports.
            if (_hasReportElements)
            {
                for (int i = 0; i < _reportInfoCollection.Count(); i++)
                {
                    IReportElementInfo info = _reportInfoCollection[i];
                    string subMenu = info.SubMenu;
                    // Exact match: the report is a task in this folder. For abbreviation "AR" and
                    // title "Sales Summary", the taskId below is "0,AR - Sales Summary.Report".
                    if (subMenu == this._subMenu)
                    {
	                    //We have a leaf();
                        string taskId = string.Format( "{0},{1} - {2}.Report", 
						                                0, //Report Task Base Id
						                                this._taskAppAbbrev, 
						                                info.Title
													 );

						// Joins this folder's ID, the word "Report" and the element's own ID with
						// colons.
						string id = string.Format(
							                        "{0}:{1}:{2}", 
													this.ID,
													"Report",
													info.ID
													);
                        
						string longName = CreateLongName(info.Title);
						// The description is the long name itself.
						string description = longName;

						// Add the Attributes to the XML
						XmlAttributeWriter writer = new XmlAttributeWriter(TaskTemplateNodeXml);
                        //create the Extended Task Data Node
                        writer.CreateElement("/TaskElement/TaskInfo", "ExtendedTaskData");

                        //Write out the attributes - This is similar to XmlReader, but this is safe wrt: ns-prefixes
						writer.WriteAttribute("//ExtendedTaskData", "App", _taskAppAbbrev);
                        // GroupPath holds the full backslash path, ReportPath holds the element's
                        // file path and Activity holds its activity id.
                        writer.WriteAttribute("//ExtendedTaskData", "GroupPath", info.SubMenu);
                        writer.WriteAttribute("//ExtendedTaskData", "Title", info.Title);
						writer.WriteAttribute("//ExtendedTaskData", "ReportPath", info.FilePath);
						writer.WriteAttribute("//ExtendedTaskData", "Activity", info.ActivityId);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "ShortName", info.Title);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "LongName", longName);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "ID", id);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "Description", description);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "TaskArguments", FormatTaskArguments(info.Title));
                        writer.WriteAttribute("//SecurityInfo", "FeatureID", taskId);
						// Every report task is marked for reinitialization with the string "True".
						writer.WriteAttribute("/TaskElement/TaskInfo", "Reinitialize", System.Boolean.TrueString);
						
						// Create the new Task                     
                        ITask task = this.TaskReferenceFactory.CreateTask(false, writer.ToString());

						//Add the task to list of sub-elements
                        _subTaskElements.Add(task);
                    }
                    else if (subMenu.IndexOf(_subMenu + "\\")==0) //we are passed by reference .. and we are substr'ing from 0.
                    {
                        // The check is a prefix match on the path plus a backslash, so
                        // "ReportsOld\X" is not taken as a child of "Reports". With _subMenu
                        // "Reports" and SubMenu "Reports\Sales\Monthly", trimmed is
                        // "Sales\Monthly".
                        string trimmed = subMenu.Substring(_subMenu.Length+1);
                        if (trimmed.Contains("\\")) //a deeper sub-menu: its folder here is the first part.
                        {
                            trimmed = trimmed.Substring(0, trimmed.IndexOf("\\"));
                            // Cut to the next level: trimmed becomes "Sales" and subMenu becomes
                            // "Reports\Sales", so the child folder is "Sales" and "Monthly" is
                            // left for that child to build.
                            subMenu = string.Format("{0}\\{1}", _subMenu, trimmed);
                        }
                        if (!_subMenusProcessed.Contains(subMenu))
                        {
                        
                            // Recorded before the child is built, so other elements under the same
                            // path add no second folder.
                            _subMenusProcessed.Add(subMenu);

							// The child shares the element collection and list, and scans the
							// whole collection again when its own sub-elements load.
							ReportTaskFolder folder = new ReportTaskFolder(subMenu, this._reportInfoCollection, this._subMenusProcessed, _hasReportElements, _taskAppAbbrev, trimmed,_xmlTaskDefinition,_appshell);

							this._subTaskElements.Add(folder);
                        }
                    }
                }

			}

        }

		/// <summary>
		/// Report tasks carry no arguments: the title is ignored and an empty string is always
		/// returned.
		/// </summary>
		private string FormatTaskArguments(string title)
		{
			//task arguments should be nothing.
			return "";
		}

			   
        /// <summary>
        /// This unbelievable function will create a long name for a report.  In this order:
        /// Source Menu > Application Name > Submenu > Report Title
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private string CreateLongName(string title)
        {
            // For display name "Accounts", equal abbreviations, path "Reports\Sales" and title
            // "Monthly", this gives "Accounts > Reports\Sales > Monthly". A null display name
            // drops the first part.
            StringBuilder sb = new StringBuilder();

            if (this._displayName != null)
            {
                sb.AppendFormat("{0} > ",this._displayName);
            }

            if (this._nodeAppAbbrev != this._taskAppAbbrev)
            {
                sb.AppendFormat("{0} > ", this._taskAppAbbrev);
            }

            if ((this._subMenu!=null) && (this._subMenu!=string.Empty))
            {
                sb.AppendFormat("{0} > ", this._subMenu);
            }

            sb.Append(title);
            return sb.ToString();
        }

        private string RemoveSpaces(string title)
        {
            string [] strings = title.Split(' ');
            StringBuilder sb = new StringBuilder();

            foreach(string str in strings)
            {
                sb.Append(str);
            }
            
            return XmlStringEscape.Escape(sb.ToString());
        }
        #endregion
	
		#region Message Handling
		/// <summary>
		/// With no shell nothing is registered and the flag stays false, so the next LoadFromXml
		/// tries again. The target is named by string, so any rename of OnReportMenuChange must be
		/// matched here.
		/// </summary>
		private void InitializeMessageHandler()
		{
			if (_appshell!=null)
			{
				IMessageTargetDispatchers mds = (IMessageTargetDispatchers)_appshell;
				IMessageTargetDispatcher md = mds["BROADCAST"];
				md.RegisterMessageTargetDelegate(RptMnuChange, this, "OnReportMenuChange");
				this._msgHandlerInitialized = true;
			}
		}

		/// <summary>
		/// Parameterless delegate used to queue FolderChangeHandler on a form's thread.
		/// </summary>
		private delegate void FolderChangeDelegate();

		private void OnReportMenuChange(string xmlTypeDescriptor, object argument)
		{// Being called on a seperate thread.. LOAD ... BROADCAST
			// The argument must be a Form; any other argument is ignored.
			System.Windows.Forms.Form form = argument as System.Windows.Forms.Form;

			if (form != null)
			{
				if (form.InvokeRequired)
				{
					// When called off the form's thread, the reload is queued on that thread
					// without waiting; on that thread it runs at once.
					form.BeginInvoke(new FolderChangeDelegate(FolderChangeHandler));
				}
				else
				{
					FolderChangeHandler();
				}
			}
		}

		private void FolderChangeHandler()
		{

            // A fresh list, so paths recorded before the change do not block folders for them in
            // the rebuild.
            this._subMenusProcessed = new StringCollection();

			// Re-reads the definition and, on the root, the provider and report elements, then
			// reports that the contents changed.
			LoadFromXml();

			OnFolderContentsChanged();
		}
		
		private bool _msgHandlerInitialized = false;

		#endregion

	}

}
