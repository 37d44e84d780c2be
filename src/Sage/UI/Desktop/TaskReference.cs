/*
 * Makes a task whose ID, Name and Xml are fixed when it is constructed, with ID and Name read from
 * the attributes of its TaskInfo element.
 */
using System;
using System.Xml;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// A task made from its Xml: &lt;TaskElement&gt;&lt;TaskInfo ID=".." ShortName=".."&gt;.
	/// </summary>
	public class TaskReference : ITask
	{
		#region private: members
		private string _id;
		private string _name;
		private string _xml;
		#endregion

		public TaskReference(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			// Without a /TaskElement/TaskInfo node this is null and the next line throws, while a
			// missing attribute yields an empty string.
			XmlElement taskInfo = (XmlElement)doc.SelectSingleNode("/TaskElement/TaskInfo");
			_id = taskInfo.GetAttribute("ID");
			_name = taskInfo.GetAttribute("ShortName");
			_xml = xml;
		}

		#region ITask Implementation
		public event EventHandler VisibleChanged;

		public string ID
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Xml
		{
			get { return _xml; }
		}
		#endregion
	}
}
