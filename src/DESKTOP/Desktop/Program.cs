/*
 * Builds each task folder listed under /Desktop/TaskInfo in the Xml file named by the first
 * argument. Each folder is created from its Type attribute, initialized with the shell and its own
 * Xml, and its tree is printed; a folder that fails is reported by its Name attribute and skipped.
 * Printing subscribes each folder to FolderContentsChanged, so a later change prints it again.
 * Lines read from standard input are sent to the shell's BROADCAST dispatcher until an empty line
 * or end of input.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using Sage.Activation;
using Sage.Messaging;

namespace Sage.UI.Desktop
{
	/// <summary>
	/// The Desktop's start: loads the task folders of a desktop definition, prints their trees,
	/// prints a folder again when it changes and sends the message ids typed on standard input.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Holds the folders whose change event is already handled, and is also the lock that keeps
		/// prints from interleaving.
		/// </summary>
		private static Hashtable _subscribed = new Hashtable();

		[STAThread]
		public static void Main(string[] args)
		{
			DesktopShell shell = new DesktopShell();

			XPathNavigator nav = new XPathDocument(args[0]).CreateNavigator();
			XPathNodeIterator iterator = nav.Select("/Desktop/TaskInfo");
			while (iterator.MoveNext())
			{
				ITaskElementCollection folder;
				try
				{
					folder = (ITaskElementCollection)TypeFactory.CreateObject(iterator);
					((ITaskElementInitialize)folder).InitializeFromXml(shell, iterator.Current.OuterXml);
				}
				catch (Exception e)
				{
					Console.WriteLine("{0}: {1}", iterator.Current.GetAttribute("Name", string.Empty), e.Message);
					continue;
				}
				Show(folder);
			}

			MessageTargetDispatcher broadcast = (MessageTargetDispatcher)shell["BROADCAST"];
			string messageId = Console.ReadLine();
			while (messageId != null && messageId.Length != 0)
			{
				broadcast.Send(messageId, string.Empty, shell);
				messageId = Console.ReadLine();
			}
		}

		#region Printing
		private static void Show(ITaskElementCollection folder)
		{
			lock (_subscribed)
			{
				try
				{
					Print(folder, string.Empty);
				}
				catch (Exception e)
				{
					Console.WriteLine("{0}: {1}", folder.Name, e.Message);
				}
			}
		}

		private static void Print(ITaskElementCollection folder, string indent)
		{
			// Keys compare folders by Equals, so reprinting after a change adds no second handler.
			if (!_subscribed.Contains(folder))
			{
				_subscribed.Add(folder, null);
				folder.FolderContentsChanged += new EventHandler(OnFolderContentsChanged);
			}

			Console.WriteLine("{0}{1}", indent, folder.Name);
			foreach (ITaskElement element in folder.SubElements)
			{
				ITaskElementCollection subFolder = element as ITaskElementCollection;
				if (subFolder != null)
				{
					// Sub-folders nest two spaces deeper than their parent.
					Print(subFolder, indent + "  ");
				}
				else
				{
					Console.WriteLine("{0}  {1}  {2}", indent, element.Name, element.Xml);
				}
			}
		}

		private static void OnFolderContentsChanged(object sender, EventArgs arguments)
		{
			Show((ITaskElementCollection)sender);
		}
		#endregion
	}
}
