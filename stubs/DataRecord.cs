// Stand-in for the applications' data providers (outside code, not part of the Desktop):
// one design, report or task of a data file, read from the attributes of its element.
using System.Xml;
using Sage.Business.Reporting;
using Sage.UI.Desktop;

namespace Stubs
{
	public class DataRecord : IDesignInfo, IReportElementInfo, ITaskInfo
	{
		private XmlElement _element;

		public DataRecord(XmlElement element)
		{
			_element = element;
		}

		#region IDesignInfo, IReportElementInfo Implementation
		public string SubMenu
		{
			get { return _element.GetAttribute("SubMenu"); }
		}

		public string Title
		{
			get { return _element.GetAttribute("Title"); }
		}

		public string ID
		{
			get { return _element.GetAttribute("ID"); }
		}

		public string FilePath
		{
			get { return _element.GetAttribute("FilePath"); }
		}

		public string ActivityId
		{
			get { return _element.GetAttribute("ActivityId"); }
		}
		#endregion

		#region ITaskInfo Implementation
		public string TaskName
		{
			get { return _element.GetAttribute("Name"); }
		}

		public string SecurityID
		{
			get { return _element.GetAttribute("SecurityID"); }
		}

		public int TimberlineTaskID
		{
			get { return int.Parse(_element.GetAttribute("TimberlineTaskID")); }
		}
		#endregion
	}
}
