/*
 * Restricts Json.NET type-name binding to a fixed list of device location settings types, while
 * writing type names exactly as the default binder does. On reading, a type is resolved by the
 * default binder only when typeName equals the short or full name of a listed type. For any other
 * name, BindToType returns null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Management;
using ArcGIS.Desktop.Framework.Contracts;
using System.IO.Ports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  internal class KnownDeviceLocationTypesSerializationBinder : Newtonsoft.Json.Serialization.ISerializationBinder
  {
    private static readonly Newtonsoft.Json.Serialization.DefaultSerializationBinder Binder =
      new Newtonsoft.Json.Serialization.DefaultSerializationBinder();

    private readonly IList<Type> _knownTypes = new List<Type>
    {
      typeof( ArcGIS.Desktop.Internal.Core.DeviceLocation.DeviceLocationUserSettings ),
      typeof( ArcGIS.Desktop.Core.DeviceLocation.DeviceLocationSource ),
      typeof( ArcGIS.Desktop.Core.DeviceLocation.DeviceLocationProperties ),
      typeof( ArcGIS.Desktop.Core.DeviceLocation.SerialPortDeviceLocationSource ),
      typeof( ArcGIS.Desktop.Internal.Core.DeviceLocation.SerialPortInfo)
    };

    public void BindToName( Type serializedType, out string assemblyName, out string typeName )
    {
      Binder.BindToName( serializedType, out assemblyName, out typeName );
    }

    /// <summary>
    /// The check looks only at typeName; assemblyName is passed unchecked to the default binder,
    /// which then resolves the type.
    /// </summary>
    public Type BindToType( string assemblyName, string typeName )
    {
      return _knownTypes.Any( type => type.Name == typeName || type.FullName == typeName )
        ? Binder.BindToType( assemblyName, typeName )
        : null;
    }
  }
}
