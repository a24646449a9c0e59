/*
 * Wraps a string-keyed dictionary of Package objects and implements IDictionary by passing each
 * call to it, so duplicates and missing keys behave as Dictionary does. It also splits the stored
 * packages by a caller's list of installed keys: GetInstalled returns listed packages that are
 * stored, GetAvailable returns stored packages that are not listed. None of the shown members
 * raises a property-change notification.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  public class PackageDictionary : PropertyChangedBase, IDictionary<string, Package>
  {
    private readonly Dictionary<string, Package> _condaPackages;
    public PackageDictionary()
    {
      _condaPackages = new Dictionary<string, Package>();
    }

    /// <summary>
    /// Reading a missing key throws KeyNotFoundException; writing adds the key or replaces its
    /// package.
    /// </summary>
    public Package this[string key]
    {
      get
      {
        return _condaPackages[key];
      }
      set
      {
        _condaPackages[key] = value;
      }
    }

    public int Count
    {
      get { return _condaPackages.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public ICollection<string> Keys
    {
      get { return _condaPackages.Keys; }
    }

    public ICollection<Package> Values
    {
      get { return _condaPackages.Values; }
    }

    public void Add(KeyValuePair<string, Package> item)
    {
      _condaPackages.Add(item.Key, item.Value);
    }

    /// <summary>
    /// Throws ArgumentException when the key is already present.
    /// </summary>
    public void Add(string key, Package value)
    {
      _condaPackages.Add(key, value);
    }

    public void Clear()
    {
      _condaPackages.Clear();
    }

    public bool Contains(KeyValuePair<string, Package> item)
    {
      return _condaPackages.Contains(item);
    }

    public bool ContainsKey(string key)
    {
      return _condaPackages.ContainsKey(key);
    }

    public void CopyTo(KeyValuePair<string, Package>[] array, int arrayIndex)
    {
      ((ICollection<KeyValuePair<string, Package>>)_condaPackages).CopyTo(array, arrayIndex);
    }

    public IEnumerator<KeyValuePair<string, Package>> GetEnumerator()
    {
      // Boxes the inner dictionary's struct enumerator as the generic interface.
      return (IEnumerator<KeyValuePair<string, Package>>)_condaPackages.GetEnumerator();
    }

    /// <summary>
    /// Removes by key alone; the pair's value is not compared.
    /// </summary>
    public bool Remove(KeyValuePair<string, Package> item)
    {
      return _condaPackages.Remove(item.Key);
    }

    public bool Remove(string key)
    {
      return _condaPackages.Remove(key);
    }

    public bool TryGetValue(string key, out Package value)
    {
      return _condaPackages.TryGetValue(key, out value);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _condaPackages.GetEnumerator();
    }

    public List<Package> GetInstalled(List<string> installedPackageKeys)
    {
      var listPackageDetails = new List<Package>();
      // The result follows the order of the given keys, skips keys not stored and repeats a
      // package for a key listed twice: stored {a,b} with keys [b,x,b] gives [b,b].
      if (installedPackageKeys.Count() > 0)
      {
        listPackageDetails = installedPackageKeys.Where(n => _condaPackages.ContainsKey(n))
                                                 .Select(k => _condaPackages[k]).ToList();
      }
      return listPackageDetails;
    }

    public List<Package> GetAvailable(List<string> installedPackageKeys)
    {
      var listPackageDetails = new List<Package>();
      // Either collection empty yields an empty list, so with no installed keys nothing counts as
      // available; stored {a,b,c} with installed [b] gives [a,c].
      if (_condaPackages.Count > 0 && installedPackageKeys.Count() > 0)
      {
        listPackageDetails = _condaPackages.Keys.Where(k => !installedPackageKeys.Contains(k)).
                                            Select(k => _condaPackages[k]).ToList();
      }
      return listPackageDetails;
    }
  }
}
