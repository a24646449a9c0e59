/*
 * Keeps a static, process-wide map from string tokens to lists of callbacks. Register adds a
 * callback under a token and skips duplicates, Unregister removes one, and Notify invokes each
 * callback for a token in registration order with the given argument. A token that has no entry is
 * silently ignored by Unregister and Notify.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Windows;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper;

internal class MapToolMediator
{
    private static readonly IDictionary<string, List<Action<object>>> Dict = new Dictionary<string, List<Action<object>>>();

    public static void Register(string token, Action<object> callback)
    {
        if (!Dict.ContainsKey(token))
        {
            var actions = new List<Action<object>> { callback };
            Dict.Add(token, actions);
        }
        else
        {
            // Duplicates are judged by delegate equality (same method on the same target), so a
            // callback from a distinct target is kept.
            bool alreadyRegistered = false;
            foreach (var item in Dict[token])
            {
                if (item.Equals(callback)) { alreadyRegistered = true; }
            }
            if (!alreadyRegistered) { Dict[token].Add(callback); }
        }
    }

    public static void Unregister(string token, Action<object> callback)
    {
        if (Dict.ContainsKey(token))
        {
            // Remove matches by delegate equality, so the same method and target must be passed as
            // at registration. A list that becomes empty stays in the dictionary.
            Dict[token].Remove(callback);
        }
    }

    public static void Notify(string token, object args)
    {
        if (Dict.ContainsKey(token))
        {
            // Registering or unregistering for this same token inside a callback changes the list
            // while it is being enumerated, and List enumeration throws in that case.
            foreach (var action in Dict[token])
            {
                action(args);
            }
        }
    }
}
