/*
 * Keeps named on/off flags, each stored as a long (1 for on, 0 for off) inside a small record
 * object. GetFlag uses a lock to find the record for a name, or to create it as off on first use.
 * IsEnabled and Set then read or write that record's value with Interlocked outside the lock. As a
 * result, querying a name that has never been set creates the flag and returns false.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using System.Collections.Generic;
using System.Threading;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal sealed class FlagManager : IFlagManager
    {
        #region Constructors
        const long ISTRUE = 1L;
        const long ISFALSE = 0L;

        readonly Dictionary<string, FlagRecord> _nameToFlagDictionary = new Dictionary<string, FlagRecord>();
        private readonly object _lock = new object();

        public FlagManager() { }
        #endregion

        #region Public Properties/Methods
        public bool IsEnabled(string flagName)
        {
            // Reading an unknown name adds an off record for it.
            return Interlocked.Read(ref GetFlag(flagName).flagValue) == ISTRUE;
        }

        public void Set(string flagName, bool enable = true)
        {
            Interlocked.Exchange(ref GetFlag(flagName).flagValue, enable ? ISTRUE : ISFALSE);
        }
        #endregion

        #region Private Methods
        private FlagRecord GetFlag(string flagName)
        {
            lock (_lock)
            {
                if (!_nameToFlagDictionary.ContainsKey(flagName))
                {
                    FlagRecord flagRecord = new FlagRecord();

                    Interlocked.Exchange(ref flagRecord.flagValue, ISFALSE);

                    _nameToFlagDictionary.Add(flagName, flagRecord);
                }

                return _nameToFlagDictionary[flagName];
            }
        }
        #endregion

        #region Internal Classes
        /// <summary>
        /// Kept as a class so the reference returned from GetFlag can still be updated with
        /// Interlocked after the lock is released. Interlocked.Read needs a long field.
        /// </summary>
        class FlagRecord
        {
            internal long flagValue;
        }
        #endregion
    }
}
