/*
 * Keeps one multicast delegate of target methods per message id, binding each method by name on
 * its target object, and invokes that delegate with a type descriptor and an argument when the id
 * is sent.
 */
using System;
using System.Collections;

namespace Sage.Messaging
{
	public class MessageTargetDispatcher : IMessageTargetDispatcher
	{
		#region private: members
		private Hashtable _targets = new Hashtable();
		#endregion

		#region IMessageTargetDispatcher Implementation
		public void RegisterMessageTargetDelegate(string messageId, object target, string methodName)
		{
			Delegate method = Delegate.CreateDelegate(typeof(MessageTargetDelegate), target, methodName);
			lock (_targets)
			{
				// Combining with a missing entry yields the method alone, and registering the same
				// method twice makes it run twice.
				_targets[messageId] = Delegate.Combine((Delegate)_targets[messageId], method);
			}
		}
		#endregion

		/// <summary>
		/// Calls, in the order they were registered, the target methods of the message.
		/// </summary>
		public void Send(string messageId, string xmlTypeDescriptor, object argument)
		{
			MessageTargetDelegate targets;
			// Only the lookup is locked, and delegates are immutable, so a registration made
			// during a call affects only later sends.
			lock (_targets)
			{
				targets = (MessageTargetDelegate)_targets[messageId];
			}
			if (targets != null)
			{
				targets(xmlTypeDescriptor, argument);
			}
		}
	}
}
