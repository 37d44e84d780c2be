/*
 * Holds a typed list of ITaskElement on CollectionBase, where Add returns the new item's index.
 */
using System.Collections;

namespace Sage.UI.Desktop
{
	public class TaskElements : CollectionBase
	{
		public int Add(ITaskElement element)
		{
			return List.Add(element);
		}

		public ITaskElement this[int index]
		{
			get { return (ITaskElement)List[index]; }
		}
	}
}
