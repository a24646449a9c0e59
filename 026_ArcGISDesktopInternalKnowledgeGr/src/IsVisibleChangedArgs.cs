/*
 * Holds an instance ID and a visibility flag as event data; both are set once in the constructor
 * and exposed read-only.
 */
using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class IsVisibleChangedArgs : EventArgs
    {
        private uint instanceID;
        public uint InstanceID { get { return instanceID; } } 

        private bool value;
        public bool IsVisible { get { return value; } } 

        public IsVisibleChangedArgs(uint instanceID, bool isVisible)
        {
            this.instanceID = instanceID;
            this.value = isVisible;
        }
    }
}
