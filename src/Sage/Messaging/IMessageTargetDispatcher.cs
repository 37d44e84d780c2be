namespace Sage.Messaging
{
	/// <summary>
	/// Tests send ReportMenuChange and TaskInfoChanged by message ID through BROADCAST.
	/// </summary>
	public interface IMessageTargetDispatcher
	{
		/// <summary>
		/// Registers the target's instance method, (string xmlTypeDescriptor, object argument), for the message.
		/// </summary>
		void RegisterMessageTargetDelegate(string messageId, object target, string methodName);
	}
}
