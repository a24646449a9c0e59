/*
 * Wrapper over a mapping MapMember that exposes the member itself, its owning map, name, URI and
 * CIM data connection.
 */
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IMapMember
	{
		ArcGIS.Desktop.Mapping.MapMember MapMember { get; }

		ArcGIS.Desktop.Mapping.Map Map { get; }
		string Name { get; }

		string URI { get; }
		
		ArcGIS.Core.CIM.CIMDataConnection GetDataConnection();

	}
}
