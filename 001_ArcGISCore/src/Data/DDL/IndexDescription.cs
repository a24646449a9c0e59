using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
  /// <summary>
  /// Class used to create an <see cref="AttributeIndex"/> or <see cref="SpatialIndex"/> object. Use this class to create indexes for geodatabase tables and feature classes only.
  /// </summary>
  /// <remarks>Introduced at 3.2</remarks>
  public abstract class IndexDescription : Description
	{
        /// <summary>
        /// Protected constructor to avoid instantiation by the end user.
        /// </summary>
        /// <remarks>Introduced at 3.2</remarks>
        protected IndexDescription()
		{
		}

	}
}
