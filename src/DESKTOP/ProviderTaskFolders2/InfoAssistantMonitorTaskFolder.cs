/*
 * Monitor folder for one application returned by a design info provider. The parent folder builds
 * it and passes the provider and design collection directly, so this folder is never a root and
 * always treats the design file as present.
 */
using System;
using System.IO;
using System.Xml.XPath;
using Sage.Xml;
using Sage.Configuration;
using Sage.Business.Reporting;

namespace Sage.UI.Desktop
{
	public class InfoAssistantMonitorTaskFolder: InqMnuMonitorTaskFolder
	{
		public InfoAssistantMonitorTaskFolder (IDesignInfoProvider provider, IAppDesignInfoCollection appDesign)
		{
            this._provider = provider;
            this._taskAppAbbrev = appDesign.AppAbbrev;
            // This value usually differs from the application's abbreviation. In that case long
            // names include the application abbreviation and task arguments are prefixed with it.
            this._nodeAppAbbrev = "IA";
            this.Name = appDesign.DisplayName;
            this._designInfoCollection = appDesign.DesignInfoCollection;
            this._userFileExists = true;
            this._isRootNode=false;
		}
        
        #region Xml Loading
        protected override void LoadFromXml()
        {
            XPathNavigator nav = (new XPathDocument(new StringReader(_xmlTaskDefinition))).CreateNavigator();

            //Do some xml validation
            XPathNodeIterator nodeIterator = nav.Select("/TaskInfo");
            if (!nodeIterator.MoveNext())
            {
                throw new ArgumentException(string.Format("No TaskInfo node in the Xml task definition:\n{0}",Xml));
            }

            _displayName = XPathHelper.GetRequiredAttribute(nodeIterator, "DisplayName");

            XPathNodeIterator descIterator = nav.Select("//DynamicProvider/TaskElement/TaskInfo/@Description");
            if (descIterator.MoveNext())
            {
                _descriptionFormat = descIterator.Current.Value;
            }

            string folder = Paths.ResolveUrl(XPathHelper.GetRequiredAttribute(nodeIterator, "Folder"));

            if (!Directory.Exists(folder))
            {
                throw new ArgumentException(string.Format("The specified folder does not exist in the Xml definition:\n{0}",Xml));
            }

            // Unlike the root path in the base class, the watcher starts whenever the folder
            // exists. Name stays the application display name set in the constructor.
            InitializeWatcher(folder);
            
        }
        #endregion
	}
}
