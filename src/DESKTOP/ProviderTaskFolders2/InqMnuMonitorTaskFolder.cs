/*
 * Builds a menu tree of tasks from a design file, with one folder per distinct submenu name and
 * one task per design. The root reads its TaskInfo definition and creates a design info provider
 * from the DynamicProvider node. When the application has a user file, the root loads its designs
 * and watches the design file. LoadSubElements turns designs whose SubMenu equals the folder's own
 * submenu into tasks and the rest into child folders; the children share the root's design
 * collection and processed-submenu list. Changes to the watched file are damped for a second, then
 * the collection is reloaded and the folder reports its contents changed.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using Sage.Diagnostics;
using Sage.Xml;
using Sage.Activation; 
using Sage.Configuration;

using Sage.UI.AppShell;

using Sage.Business.Reporting;


namespace Sage.UI.Desktop
{
    public class InqMnuMonitorTaskFolder : FileSystemFolderBase
    {
        
        /// <summary>
        /// Root constructor: _isRootNode stays true and _taskAppAbbrev stays null, so LoadFromXml
        /// fills the abbreviation from the AppAbbreviation attribute.
        /// </summary>
        public InqMnuMonitorTaskFolder()
        {
            _subMenusProcessed = new StringCollection();

            _fsEventDamper = new FileSystemEventDamper(
                FS_EVENT_INTERVAL, 
                new FileSystemEventHandler(OnFolderChangesHandler));	
        }

        
        /// <summary>
        /// Child constructor used for submenus. The processed-submenu list is passed by reference
        /// so the tree shares one list, and LoadFromXml names the folder after subMenu.
        /// </summary>
        protected InqMnuMonitorTaskFolder(string subMenu, 
                                          IDesignInfoCollection coll, 
                                          StringCollection subMenusProcessed, 
                                          bool userFileExists, 
                                          string taskAppAbbrev)
        {
            _subMenu               = subMenu;
            _designInfoCollection  = coll;
            _subMenusProcessed     = subMenusProcessed;
            _isRootNode            = false;
            _userFileExists        = userFileExists;
            _taskAppAbbrev         = taskAppAbbrev;

            _fsEventDamper = new FileSystemEventDamper(
                FS_EVENT_INTERVAL, 
                new FileSystemEventHandler(OnFolderChangesHandler));	
        }
        
        #region Task Creation
        
        /// <summary>
        /// Parses the definition again on every read, so each task starts from the unmodified
        /// template. Throws when the definition has no DynamicProvider/TaskElement node.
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
        /// <summary>
        /// Format whose {0} is the long name. It is replaced by the template's Description
        /// attribute when one is present; for example "Run {0}" gives "Run Inquiries &gt; Sales
        /// &gt; Aged".
        /// </summary>
        protected string _descriptionFormat = "{0}";
        protected string _nodeAppAbbrev;
        /// <summary>
        /// Abbreviation whose designs are listed. When it differs from _nodeAppAbbrev, the long
        /// name includes it, and on an "IA" node task arguments are prefixed with it.
        /// </summary>
        protected string _taskAppAbbrev;
        protected string _displayName;
        protected bool _userFileExists;

        protected IDesignInfoCollection _designInfoCollection;
        protected IDesignInfoProvider _provider;
        /// <summary>
        /// Empty on the root, so the root's tasks are the designs with an empty SubMenu.
        /// </summary>
        protected string _subMenu = string.Empty;
        protected bool _isRootNode = true;
        /// <summary>
        /// Submenu names that already have a folder; this stops a second folder being made for a
        /// name that any folder sharing the list has already seen.
        /// </summary>
        protected StringCollection _subMenusProcessed;

        protected override void LoadFromXml()
        {
            XPathNavigator nav = (new XPathDocument(new StringReader(_xmlTaskDefinition))).CreateNavigator();

            //Do some xml validation
            XPathNodeIterator nodeIterator = nav.Select("/TaskInfo");
            if (!nodeIterator.MoveNext())
            {
                throw new ArgumentException(string.Format("No TaskInfo node in the Xml task definition:\n{0}",Xml));
            }

            _nodeAppAbbrev = XPathHelper.GetRequiredAttribute(nodeIterator, "AppAbbreviation");
            // Kept when a constructor supplied it; the parameterless constructor leaves it null.
            if (_taskAppAbbrev == null)
            {
                _taskAppAbbrev = _nodeAppAbbrev;
            }
            _displayName = XPathHelper.GetRequiredAttribute(nodeIterator, "DisplayName");

            // Optional; with no Description attribute, the default "{0}" makes the description
            // equal to the long name.
            XPathNodeIterator descIterator = nav.Select("//DynamicProvider/TaskElement/TaskInfo/@Description");
            if (descIterator.MoveNext())
            {
                _descriptionFormat = descIterator.Current.Value;
            }

            // Initialize the watcher
            if (_isRootNode)
            {
                this.Name = XPathHelper.GetRequiredAttribute(nodeIterator, "Name");

                string folder = Paths.ResolveUrl(XPathHelper.GetRequiredAttribute(nodeIterator, "Folder"));

                if (!Directory.Exists(folder))
                {
                    throw new ArgumentException(string.Format("The specified folder does not exist in the Xml definition:\n{0}",Xml));
                }

                //Populate the Task Collections from the design file.
                XPathNodeIterator dynamicProvider = nodeIterator.Current.Select("DynamicProvider");
                if (!dynamicProvider.MoveNext())
                {
                    throw new ArgumentException(string.Format("No DynamicProvider sub-node in the Xml task definition\n{0}",Xml));
                }

                //Create the Design Info Provider
                _provider = TypeFactory.CreateObject(dynamicProvider) as IDesignInfoProvider;

                if (_provider == null)
                {
                    throw new NullReferenceException(string.Format("Could not create IDesignInfoProvider from: {0}", _xmlTaskDefinition));
                }

                //Check for a User File
                if (_provider.UserFileExists(_taskAppAbbrev))
                {
                    // Without a user file the root keeps _userFileExists false, starts no watcher
                    // and gets only the children declared in the XML.
                    _userFileExists = true;
                    //parse the collection for info.
                    _designInfoCollection = _provider.DesignsFromAppAbbreviation(this._taskAppAbbrev);
                    InitializeWatcher(folder);
                }
            }
            else
            { //Not the root node, All we have to do is pop on our sub-menu.
                // Child folders take their displayed name from the submenu they stand for.
                this.Name = _subMenu;
            }
        }
        #endregion

        #region File System
        
        /// <summary>
        /// Needs _designInfoCollection to be set already, because the filter is the design file's
        /// name. The watcher then sees only last-write changes to that single file in the folder.
        /// </summary>
        protected override void InitializeWatcher(string folder)
        {
            CreateWatcher(folder);
            this.FileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;

            this.FileSystemWatcher.Filter = Path.GetFileName(_designInfoCollection.FileNameAndPath);
            
            // Creations, deletions and changes all go through the same damped path.
            FileSystemWatcher.Created += new FileSystemEventHandler(OnFolderChanges);
            FileSystemWatcher.Deleted += new FileSystemEventHandler(OnFolderChanges);
            FileSystemWatcher.Changed += new FileSystemEventHandler(OnFolderChanges);
            FileSystemWatcher.EnableRaisingEvents = true;
        }

        private readonly int FS_EVENT_INTERVAL = 1000;
        private FileSystemEventDamper _fsEventDamper;
       
        protected override void OnFolderChanges(object sender, FileSystemEventArgs arguments)
        {
            // Only queues the event; OnFolderChangesHandler runs later on the damper's timer
            // thread, once per burst.
            _fsEventDamper.ProcessEvent(sender, arguments);
        }

        private void OnFolderChangesHandler(object sender, FileSystemEventArgs arguments)
        {
            // Reloads the designs before raising the change, so listeners that rebuild the tree
            // see the new file contents.
            ResetRootNode();
		
            this.OnFolderContentsChanged();
        }

        #endregion

        #region ITaskElementCollection Implementation
        private void ResetRootNode()
        {
            //If There is no User File... there is no need to reset the root node.
            if (_userFileExists)
            {
                // A fresh processed list lets the rebuild create submenu folders again instead of
                // skipping names seen before the change.
                _designInfoCollection = _provider.DesignsFromAppAbbreviation(this._taskAppAbbrev);
                _subMenusProcessed = new StringCollection();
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

        /// <summary>
        /// Escapes the title for XML and, on an "IA" node, adds the task abbreviation in front:
        /// abbreviation "AR" and title "Aged Debt" give "AR - Aged Debt".
        /// </summary>
        private string FormatTaskArguments(string title)
        {
            //Handle the escape characters in the arguments.
            string fmtedArgs = XmlStringEscape.Escape(title);
            //A hack for searching on Title ... for some Unknown reason people like that.
            if (_nodeAppAbbrev=="IA")
            {
                fmtedArgs = string.Format("{0} - {1}", _taskAppAbbrev, fmtedArgs);
            }
            return fmtedArgs;
        }

        protected override void LoadSubElements()
        {
            // Sub-elements are built once; a second call throws.
            if (_subTaskElements != null)
            {
                throw new InvalidOperationException("Double initializing Sub Tasks");
            }

            _subTaskElements = new TaskElements();


            if (_isRootNode) //If we are the root node.. Load the Xml Application Nodes
            {

                string allTheApps = _xmlTaskDefinition;

                LoadSubElementsFromXml();

                // Restores the definition saved above, so the template and attributes read later
                // come from this folder's own XML.
                _xmlTaskDefinition = allTheApps; 
                
            }
            
            //if we have a design file, Load reports.
            if (_userFileExists)
            {
                foreach(IDesignInfo info in _designInfoCollection)
                {
                    string subMenu = info.SubMenu;
                    // A leaf: the design belongs directly to this folder. With TaskBaseId 5000,
                    // task abbreviation "AR" and title "Aged Debt", taskId below is "5000,AR -
                    // Aged Debt.Inq"; any other base id ends in ".Report".
                    if (subMenu == this._subMenu)
                    {
                        //We have a leaf();
                        string taskId = string.Format("{0},{1} - {2}.{3}", 
                                                    this._designInfoCollection.TaskBaseId, 
                                                    this._taskAppAbbrev, 
                                                    info.Title,
                                                    _designInfoCollection.TaskBaseId == 5000 ? "Inq" : "Report");//5000 = Query Menu selection... 

                        // With node abbreviation "IA" the id becomes "5000:IA:AR:AgedDebt", with
                        // the spaces removed from the title.
                        string id = string.Format("{0}:{1}:{2}:{3}", 
                                                  this._designInfoCollection.TaskBaseId, 
                                                  this._nodeAppAbbrev,
                                                  this._taskAppAbbrev, 
                                                  RemoveSpaces(info.Title));
                        
                        string longName = CreateLongName(info.Title);
                        string description = string.Format(this._descriptionFormat,longName);
                        
                        // Each task gets its own writer over a fresh copy of the template, plus an
                        // ExtendedTaskData element that records the app, submenu and title.
                        XmlAttributeWriter writer = new XmlAttributeWriter(TaskTemplateNodeXml);
                        //create the Extended Task Data Node
                        writer.CreateElement("/TaskElement/TaskInfo", "ExtendedTaskData");

                        //Write out the attributes - This is similar to XmlReader, but this is safe wrt: ns-prefixes
                        writer.WriteAttribute("//ExtendedTaskData", "App", this._nodeAppAbbrev);
                        writer.WriteAttribute("//ExtendedTaskData", "SubMenu", info.SubMenu);
                        writer.WriteAttribute("//ExtendedTaskData", "Title", info.Title);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "ShortName", info.Title);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "LongName", longName);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "ID", id);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "Description", description);
                        writer.WriteAttribute("/TaskElement/TaskInfo", "TaskArguments", FormatTaskArguments(info.Title));
                        // The security feature id is the taskId built above, not the ID attribute.
                        writer.WriteAttribute("//SecurityInfo", "FeatureID", taskId);
					
                        // Create the new Task                     
                        ITask task = TaskReferenceFactory.CreateTask(false, writer.ToString());
                        
                        //Add the task to list of sub-elements
                        _subTaskElements.Add(task);
                        
                    }
                    else if ( (subMenu != string.Empty) && (!_subMenusProcessed.Contains(subMenu)))
                    {
                        
                        // Recorded before the child is built, so later designs with the same
                        // submenu, in this loop or in another folder sharing the list, add no
                        // second folder.
                        _subMenusProcessed.Add(subMenu);
                        
                        // The child scans the same collection and keeps as tasks the designs whose
                        // SubMenu equals its own name.
                        InqMnuMonitorTaskFolder folder = new InqMnuMonitorTaskFolder(subMenu, _designInfoCollection, _subMenusProcessed, _userFileExists, this._taskAppAbbrev);

                        _subTaskElements.Add(folder);
                        // Initialized with this folder's shell and XML, so the child reads the
                        // same TaskInfo attributes and template; being non-root, it only takes its
                        // name from subMenu.
                        folder.InitializeFromXml(this._appshell, base.Xml);
                    }
                }
            }
        }

        /// <summary>
        /// This unbelievable function will create a long name for a report.  In this order:
        /// Source Menu > Application Name > Submenu > Report Title
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private string CreateLongName(string title)
        {
            // With display name "Inquiries", node "IA", task "AR", submenu "Sales" and title "Aged
            // Debt", this gives "Inquiries > AR > Sales > Aged Debt". Equal abbreviations or an
            // empty submenu drop those parts.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0} > ",this._displayName);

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
            // Splits on single spaces and joins the pieces, so "Aged Debt" becomes "AgedDebt",
            // then escapes the result for use in an XML attribute.
            string [] strings = title.Split(' ');
            StringBuilder sb = new StringBuilder();

            foreach(string str in strings)
            {
                sb.Append(str);
            }
            
            return XmlStringEscape.Escape(sb.ToString());
        }
        #endregion
    }
	
}
