/*
 * Keeps a list of control-information objects, unique by reference name, that WPF data binding can
 * read across threads, and holds a selected variable item. Elements are registered through
 * SetVariablesControl and later refreshed by name through UpdateControl, which calls UpdateValues
 * on the matching element.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    class RibbonInformation
    {
        private object _lock = new object();
        private ObservableCollection<ISTCControlInformation> _variableList = new ObservableCollection<ISTCControlInformation>();
        public RibbonInformation()
        {
            // WPF binding takes _lock whenever it reads this collection, so changes made from
            // other threads can be synchronized with the UI.
            BindingOperations.EnableCollectionSynchronization(_variableList, _lock);
        }

        VariableItem _variableItem;

        public ObservableCollection<ISTCControlInformation> VariableList
        {
            get { return _variableList; }
        }

        

        public VariableItem SelectedVariableItem
        {
            get { return _variableItem; }
            set { _variableItem = value; }
        }

        public void SetVariablesControl(ISTCControlInformation element)
        {
            // Null elements and names already present are skipped, so registering a name twice
            // keeps the first element.
            if (element != null && !VariableList.Any(x => x.GetRefenceName() == element.GetRefenceName()))
            {
                VariableList.Add(element);
            }
        }
        public void UpdateControl(string referenceName)
        {
            
            foreach (ISTCControlInformation item in _variableList)
            {
                // Case-sensitive match; a null referenceName matches nothing.
                if (item.GetRefenceName().Equals(referenceName))
                {
                    item.UpdateValues();
                    // Stops at the first match, since names added through SetVariablesControl are
                    // unique.
                    break;
                }
            }

           
        }


    }
}
