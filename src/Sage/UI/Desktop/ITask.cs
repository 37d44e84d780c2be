/*
 * A task element with a VisibleChanged event for its listeners.
 */
using System;

namespace Sage.UI.Desktop
{
	public interface ITask : ITaskElement
	{
		event EventHandler VisibleChanged;
	}
}
