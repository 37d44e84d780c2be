// Stand-in for the applications' design info provider (outside code, not part of the Desktop):
// reads each application's Inquiry menu designs from <APP>.designs.xml in the folder in DESKTOP_DATA.
using System;
using System.IO;
using Sage.Business.Reporting;

namespace Stubs
{
	public class DesignInfoProvider : IDesignInfoProvider
	{
		private const string DesignFileSuffix = ".designs.xml";

		public bool UserFileExists(string appAbbreviation)
		{
			return File.Exists(DataFile.PathOf(appAbbreviation + DesignFileSuffix));
		}

		public IDesignInfoCollection DesignsFromAppAbbreviation(string appAbbreviation)
		{
			return new DataFile(appAbbreviation + DesignFileSuffix);
		}

		public IAppDesignInfoCollection[] InstalledDesigns()
		{
			string[] files = Directory.GetFiles(DataFile.PathOf(string.Empty), "*" + DesignFileSuffix);
			Array.Sort(files);
			IAppDesignInfoCollection[] designs = new IAppDesignInfoCollection[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				designs[i] = new DataFile(Path.GetFileName(files[i]));
			}
			return designs;
		}
	}
}
