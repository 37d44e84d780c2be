using System.Collections;
using System.Windows.Forms;
using Sage.Messaging;
using Sage.UI.AppShell;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// The Desktop's main window: the application shell handed to the task folders, with a message target dispatcher per name.
	/// </summary>
	public class DesktopShell : Form, IAppShell, IMessageTargetDispatchers
	{
		private Hashtable _dispatchers = new Hashtable();

		#region IMessageTargetDispatchers Implementation
		public IMessageTargetDispatcher this[string name]
		{
			get
			{
				lock (_dispatchers)
				{
					IMessageTargetDispatcher dispatcher = (IMessageTargetDispatcher)_dispatchers[name];
					if (dispatcher == null)
					{
						dispatcher = new MessageTargetDispatcher();
						_dispatchers[name] = dispatcher;
					}
					return dispatcher;
				}
			}
		}
		#endregion
	}
}
