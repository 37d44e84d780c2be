/*
 * The identifier, display name and Xml every task element exposes.
 */
namespace Sage.UI.Desktop
{
	public interface ITaskElement
	{
		string ID { get; }
		string Name { get; }
		string Xml { get; }
	}
}
