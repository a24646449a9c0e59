/*
 * Declares an interface that registers a collection together with an object used as its lock.
 */
using System;
using System.Collections;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
	internal interface ICollectionSynchronization
	{
		void EnableCollectionSynchronization(IEnumerable coll, Object collLock);
	}
}
