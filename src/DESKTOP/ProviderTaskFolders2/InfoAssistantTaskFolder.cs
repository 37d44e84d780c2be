/*
 * Top-level folder that lists one monitor subfolder per application installed under a design info
 * provider. LoadFromXml reads the folder name and subscribes once to a broadcast message; when
 * that message arrives the folder reloads and reports that its contents changed. LoadSubElements
 * first adds the children declared in the XML. It then creates the provider from the
 * DynamicProvider node and adds an InfoAssistantMonitorTaskFolder for each installed design, and
 * all of these share that one provider.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using Sage.Diagnostics;
using Sage.Xml;
using Sage.Activation; 
using Sage.Configuration;
using Sage.Messaging;

using Sage.UI.AppShell;

using Sage.Business.Reporting;

namespace Sage.UI.Desktop
{
	public class InfoAssistantTaskFolder: TaskFolderBase
	{
		private readonly string _messageId = "IA.UpdateAppList";
		
        public InfoAssistantTaskFolder()
        {
        }

        protected override void LoadFromXml()
        {
            XPathNavigator nav = (new XPathDocument(new StringReader(_xmlTaskDefinition))).CreateNavigator();

            XPathNodeIterator nodeIterator = nav.Select("/TaskInfo");
            if (!nodeIterator.MoveNext())
            {
                throw new ArgumentException(string.Format("No TaskInfo node in the Xml task definition:\n{0}", Xml));
            }

            this.Name = XPathHelper.GetRequiredAttribute(nodeIterator, "Name");

            // We can only initialize message delegate when the App has been set
            if (!_msgHandlerInitialized) InitializeMessageHandler();
        }

        #region Message Handling
        private bool _msgHandlerInitialized = false;
        private void InitializeMessageHandler()
        {
            // The shell must be set before the first load; it is cast to the dispatcher collection
            // so the broadcast dispatcher can be reached.
            ArgumentValidator.ValidateNonNullReference(_appshell, "appShell", "TaskInfoProviderFolder");
            IMessageTargetDispatchers mds = (IMessageTargetDispatchers)_appshell;
            IMessageTargetDispatcher md = mds["BROADCAST"];
            // The target method is named by string, so any rename of OnFolderRefresh must be
            // matched here.
            md.RegisterMessageTargetDelegate(_messageId, this, "OnFolderRefresh");
            _msgHandlerInitialized = true;
        }

        private void OnFolderRefresh(string xmlTypeDescriptor, object argument)
        {
            // Re-reads the folder name from the definition; the registration flag stops this from
            // subscribing a second time.
            LoadFromXml();
            OnFolderContentsChanged();
        }
        #endregion

        protected override void LoadSubElements()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(_xmlTaskDefinition));
            
            // Add Child Items from Xml
            if (_subTaskElements != null)
            {
                // Sub-elements are built once; a second call finds the collection already set and
                // throws.
                throw new InvalidOperationException("Double initializing Sub Tasks");
            }

            _subTaskElements = new TaskElements();

            string allTheApps = _xmlTaskDefinition;

            LoadSubElementsFromXml();

            // Restores the definition saved above, so the DynamicProvider lookup below reads this
            // folder's own XML whatever LoadSubElementsFromXml leaves in the field.
            _xmlTaskDefinition = allTheApps;

            XPathNavigator nav = (new XPathDocument(new StringReader(allTheApps))).CreateNavigator();

            XPathNodeIterator dynamicProvider = nav.Select("//DynamicProvider");
            if (!dynamicProvider.MoveNext())
            {
                throw new ArgumentException("No Dynamic Provider specified.");
            }

            //Get the Design Info Provider to get all of the apps.

            IDesignInfoProvider provider = TypeFactory.CreateObject(dynamicProvider) as IDesignInfoProvider;

            if (provider == null)
            {
                throw new NullReferenceException(string.Format("Could not create IDesignInfoProvider from: {0}", _xmlTaskDefinition));
            }

            // An empty array adds no monitor folders, which leaves only the children declared in
            // the XML.
            IAppDesignInfoCollection[] appDesigns = provider.InstalledDesigns();
            
            // Build a InfoAssistantMonitorTaskFolder out of each app in the collection.
            foreach (IAppDesignInfoCollection collection in appDesigns)
            {
                InfoAssistantMonitorTaskFolder folder = new InfoAssistantMonitorTaskFolder(provider, collection);
                _subTaskElements.Add(folder);
                
                // Allow the ITaskElementInitialize interface to do its wonders.
                folder.InitializeFromXml(this._appshell, base.Xml);
            }
        }
   }
}
