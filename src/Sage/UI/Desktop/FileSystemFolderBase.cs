using System.IO;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// A task folder that watches a folder on disk.
	/// </summary>
	public abstract class FileSystemFolderBase : TaskFolderBase
	{
		private FileSystemWatcher _fileSystemWatcher;

		protected void CreateWatcher(string folder)
		{
			_fileSystemWatcher = new FileSystemWatcher(folder);
		}

		protected FileSystemWatcher FileSystemWatcher
		{
			get { return _fileSystemWatcher; }
		}

		protected abstract void InitializeWatcher(string folder);

		protected abstract void OnFolderChanges(object sender, FileSystemEventArgs arguments);
	}
}
