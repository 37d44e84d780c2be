// Stand-in for the applications' data providers (outside code, not part of the Desktop):
// one data file of the folder in DESKTOP_DATA, read as a collection of its DataRecord children.
using System.Collections;
using System.IO;
using System.Xml;
using Sage.Business.Reporting;
using Sage.Configuration;

namespace Stubs
{
	public class DataFile : IAppDesignInfoCollection, IDesignInfoCollection, IReportElementInfoCollection
	{
		#region private: members
		private string _fileNameAndPath;
		private XmlElement _root;
		private ArrayList _records = new ArrayList();
		#endregion

		public DataFile(string fileName)
		{
			_fileNameAndPath = PathOf(fileName);
			XmlDocument doc = new XmlDocument();
			doc.Load(_fileNameAndPath);
			_root = doc.DocumentElement;
			foreach (XmlElement element in _root.SelectNodes("*"))
			{
				_records.Add(new DataRecord(element));
			}
		}

		/// <summary>
		/// The path of a file in the DESKTOP_DATA folder.
		/// </summary>
		public static string PathOf(string fileName)
		{
			return Path.Combine(Paths.ResolveUrl("%DESKTOP_DATA%"), fileName);
		}

		public ArrayList Records
		{
			get { return _records; }
		}

		#region IAppDesignInfoCollection, IDesignInfoCollection Implementation
		public string AppAbbrev
		{
			get { return Path.GetFileName(_fileNameAndPath).Split('.')[0]; }
		}

		public string DisplayName
		{
			get { return _root.GetAttribute("DisplayName"); }
		}

		public IDesignInfoCollection DesignInfoCollection
		{
			get { return this; }
		}

		public string FileNameAndPath
		{
			get { return _fileNameAndPath; }
		}

		public int TaskBaseId
		{
			get { return int.Parse(_root.GetAttribute("TaskBaseId")); }
		}

		public IEnumerator GetEnumerator()
		{
			return _records.GetEnumerator();
		}
		#endregion

		#region IReportElementInfoCollection Implementation
		public int Count()
		{
			return _records.Count;
		}

		public IReportElementInfo this[int index]
		{
			get { return (IReportElementInfo)_records[index]; }
		}
		#endregion
	}
}
