using System.Collections;

namespace Sage.Business.Reporting
{
	/// <summary>
	/// The IDesignInfo designs of one design file.
	/// </summary>
	public interface IDesignInfoCollection : IEnumerable
	{
		string FileNameAndPath { get; }
		/// <summary>
		/// TaskBaseId leads each design task's ID and security FeatureID, as in 5000.
		/// </summary>
		int TaskBaseId { get; }
	}
}
