namespace Sage.Messaging
{
	/// <summary>
	/// The message target dispatchers of an application shell, by name (such as "BROADCAST").
	/// </summary>
	public interface IMessageTargetDispatchers
	{
		/// <summary>
		/// Tests cast the BROADCAST dispatcher to MessageTargetDispatcher to send messages.
		/// </summary>
		IMessageTargetDispatcher this[string name] { get; }
	}
}
