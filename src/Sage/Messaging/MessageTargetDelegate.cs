/*
 * Sets the signature of every method that a MessageTargetDispatcher binds and calls.
 */
namespace Sage.Messaging
{
	public delegate void MessageTargetDelegate(string xmlTypeDescriptor, object argument);
}
