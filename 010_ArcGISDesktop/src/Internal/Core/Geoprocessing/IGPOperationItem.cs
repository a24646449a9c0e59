/*
 * A geoprocessing item with validation, commit-error and commit-warning messages. Each message is
 * settable and paired with a read-only Has flag.
 */
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Core.Geoprocessing
{
	public interface IGPOperationItem
	{
		bool HasValidationError
		{
			get;
		}

		string ValidationError
		{
			get;
			set;
		}

		bool HasCommitError
		{
			get;
		}

		string CommitError
		{
			get;
			set;
		}

		bool HasCommitWarning
		{
			get;
		}

		string CommitWarning
		{
			get;
			set;
		}
	}
}
