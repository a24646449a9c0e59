
/*
 * Declares an interface that ensures a transient member exists and returns a bool.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface ITransientMapMemberRef
	{
		bool EnsureTransientMemberIsCreated();
	}

}
