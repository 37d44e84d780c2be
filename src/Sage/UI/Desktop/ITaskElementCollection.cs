/*
 * A task element holding sub elements, raising FolderContentsChanged when they change.
 */
using System;

namespace Sage.UI.Desktop
{
	public interface ITaskElementCollection : ITaskElement
	{
		TaskElements SubElements { get; }
		event EventHandler FolderContentsChanged;
	}
}
