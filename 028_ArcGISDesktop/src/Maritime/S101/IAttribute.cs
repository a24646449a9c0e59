using System.Collections.Generic;

namespace ArcGIS.Desktop.Maritime.S101
{

    /// <summary>
    /// An attribute's instances with edit tracking. Deletions are marked rather than dropped until
    /// RemoveAllDeletedInstances.
    /// </summary>
    interface IAttribute
    {
        AttributeBindingDefinition AttributeBindingDefinition { get; }

        // instances containing null values
        int CountInstancesInclNulls { get; }

        // instances excluding null values
        int CountInstancesExclNulls { get; }

        int CountAllInstances { get; }

        EditState EditState { get; }

        List<string> Errors { get; }

        void AddInstance(Instance instance);

        /// <summary>
        /// Logical indexes count the instances the user sees; the bool reports whether the index
        /// was accepted.
        /// </summary>
        bool InsertInstanceAtLogicalIndex(int index, Instance instance);
        // delete and/or mark for delete
        bool DeleteInstanceAtLogicalIndex(int index);
        void DeleteAllInstances();
        void RemoveAllDeletedInstances(); // clear (e.g. after commit).
        void RevertChanges(); // e.g. when not commit
        /// <summary>
        /// Recomputes EditState from the current instances.
        /// </summary>
        void UpdateEditState();

    }
}
