using System;
using System.Security.Cryptography;
using System.Text;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Class ids for native classes whose id the code does not give. The native engine that would
  /// know them is absent, so each is a placeholder: a name-based GUID (version 3) computed from
  /// the class's full name. It is not the engine's id.
  /// </summary>
  internal static class PlaceholderGuid
  {
    private static readonly Guid _namespace = new Guid("6ba7b812-9dad-11d1-80b4-00c04fd430c8");

    internal static Guid For(string fullName)
    {
      byte[] ns = _namespace.ToByteArray(true);
      byte[] name = Encoding.UTF8.GetBytes(fullName);
      byte[] input = new byte[ns.Length + name.Length];
      Buffer.BlockCopy(ns, 0, input, 0, ns.Length);
      Buffer.BlockCopy(name, 0, input, ns.Length, name.Length);
      byte[] hash = MD5.HashData(input);
      hash[6] = (byte)((hash[6] & 0x0F) | 0x30);
      hash[8] = (byte)((hash[8] & 0x3F) | 0x80);
      return new Guid(hash.AsSpan(0, 16), true);
    }
  }
}
