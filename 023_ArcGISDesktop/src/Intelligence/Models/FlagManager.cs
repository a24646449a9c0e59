/*
 * Keeps named on/off flags for concurrent callers. Each name maps to one record holding 1 or 0.
 * The record is created on first use under a lock, then read or written atomically outside that
 * lock.
 */
using System.Collections.Generic;
using System.Threading;

using ArcGIS.Desktop.Intelligence.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal sealed class FlagManager : IFlagManager
    {
        private class FlagRecord
        {
            internal long flagValue;
        }

        private const long ISTRUE = 1;
        private const long ISFALSE = 0;

        private readonly Dictionary<string, FlagRecord> _nameToFlagDictionary = new Dictionary<string, FlagRecord>();
        private readonly object _lock = new object();

        public FlagManager() { }

        public bool IsEnabled(string flagName)
        {
            // Asking about a name that was never set creates its record, so the answer is false
            // and later calls share that record.
            return Interlocked.Read(ref GetFlag(flagName).flagValue) == ISTRUE;
        }

        public void Set(string flagName, bool enable = true)
        {
            // https://stackoverflow.com/questions/12291126/where-to-define-a-volatile-field
            // Interlocked.Exchange method will ensure a volatile write to the flag.
            Interlocked.Exchange(ref GetFlag(flagName).flagValue, enable ? ISTRUE : ISFALSE);
        }

        /// <summary>
        /// Returns the single record for a name, adding one that holds false if it is absent; the
        /// lock stops two threads from adding the same key, which Dictionary.Add would reject with
        /// an exception.
        /// </summary>
        private FlagRecord GetFlag(string flagName)
        {
            lock (_lock)
            {
                if (!_nameToFlagDictionary.ContainsKey(flagName))
                {
                    FlagRecord flagObject = new FlagRecord();
                    Interlocked.Exchange(ref flagObject.flagValue, ISFALSE);
                    _nameToFlagDictionary.Add(flagName, flagObject);
                }

                return _nameToFlagDictionary[flagName];
            }
        }
    }
}
