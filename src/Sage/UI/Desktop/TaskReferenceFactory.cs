using System.Collections;

namespace Sage.UI.Desktop
{
	public class TaskReferenceFactory
	{
		private Hashtable _cache = new Hashtable();

		public ITask CreateTask(string xml)
		{
			return CreateTask(true, xml);
		}

		/// <summary>
		/// Makes the task of the Xml; with useCache, the one already made from the same Xml.
		/// </summary>
		public ITask CreateTask(bool useCache, string xml)
		{
			if (!useCache)
			{
				return new TaskReference(xml);
			}
			lock (_cache)
			{
				ITask task = (ITask)_cache[xml];
				if (task == null)
				{
					task = new TaskReference(xml);
					_cache[xml] = task;
				}
				return task;
			}
		}
	}
}
