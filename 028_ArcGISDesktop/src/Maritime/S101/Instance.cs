/*
 * Editable in-memory model of attribute values for a feature or information object. A Feature owns
 * one Attribute<T> per binding, and each attribute holds an ordered list of instances. A
 * SimpleInstance holds one validated value; a ComplexInstance holds further attributes built from
 * its complex definition. Edit state is computed bottom-up: a SimpleInstance compares its value
 * with a cached baseline, its attribute rolls up its instances and raises PropertyChanged, and the
 * owning ComplexInstance or Feature recomputes in turn. Deleted instances stay in the list until
 * they are removed, so public indices count only instances that are not deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnknownValue = ArcGIS.Desktop.Internal.Maritime.UnknownValue;

namespace ArcGIS.Desktop.Maritime.S101
{
    /// <summary>
    /// Attribute is the owning attribute, set by each subclass constructor and used to push
    /// edit-state changes upward.
    /// </summary>
    abstract class Instance
    {
        public IAttribute Attribute { get; protected set; }

        /// <summary>
        /// Builds an instance with no value. For a complex attribute it fills every sub-attribute
        /// recursively with null instances, so each child has at least one slot.
        /// </summary>
        public static Instance CreateANullInstance(IAttribute attr)
        {
            if (attr is Attribute<SimpleInstance>)
            {
                return new SimpleInstance((Attribute<SimpleInstance>)attr, null);
            }
            else
            {
                ComplexInstance complexInstance = new ComplexInstance((Attribute<ComplexInstance>)attr);
                foreach (IAttribute childAttr in complexInstance.SubAttributes)
                {
                    // Creates max(lower, 1) instances: a lower bound of 2 gives 2 null instances,
                    // and a lower bound of 0 still gives 1.
                    for (int i = Math.Max(childAttr.AttributeBindingDefinition.MultiplicityLower, 1); i > 0; i--)
                    {
                        childAttr.AddInstance(Instance.CreateANullInstance(childAttr));
                    }
                }
                return complexInstance;
            }
        }

        /// <summary>
        /// Sets every simple leaf reached to UnknownValue, recursing through complex instances.
        /// This only assigns values to instances that already exist and adds none.
        /// </summary>
        public static void PopulateUnknownValues(Instance instance)
        {
            SimpleInstance simpleInstance = instance as SimpleInstance;
            if (simpleInstance != null)
            {
                simpleInstance.Value = new UnknownValue();
            }
            else
            {
                foreach (IAttribute childAttr in ((ComplexInstance)instance).SubAttributes)
                {
                    // Optional children are left as they are, so only mandatory branches are
                    // marked unknown.
                    if (childAttr.AttributeBindingDefinition.MultiplicityLower == 0) continue;

                    for (int i = 0; i < childAttr.CountInstancesInclNulls; i++)
                    {
                        Attribute<SimpleInstance> simpleAttr = childAttr as Attribute<SimpleInstance>;
                        if (simpleAttr != null)
                        {
                            PopulateUnknownValues(simpleAttr.Instances[i]);
                        }
                        else
                        {
                            PopulateUnknownValues(((Attribute<ComplexInstance>)childAttr).Instances[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Simple instances delete by clearing their value; complex instances delete every child
        /// instance.
        /// </summary>
        public abstract void Delete();

        public abstract EditState EditState { get; }

        public abstract void RevertChanges();
    }


    class SimpleInstance : Instance
    {
        private object _value = default;
        /// <summary>
        /// Baseline that edit state is measured against. It changes only in SetCachedValue, and
        /// RevertChanges restores it.
        /// </summary>
        public object CachedValue { get; private set; }

        private EditState _editState;
        private List<string> _errors = new List<string>();

        /// <summary>
        /// Attribute is assigned before Value because the setter reads the binding definition and
        /// notifies the attribute. The instance is not added to the attribute's list here; callers
        /// use AddInstance or InsertInstanceAtLogicalIndex.
        /// </summary>
        public SimpleInstance(Attribute<SimpleInstance> simpleAttr, object value)
        {
            Attribute = simpleAttr;
            Value = value;
        }

        /// <summary>
        /// Call after loading a stored value so that the current value becomes the baseline and the
        /// state becomes Clean, or Null when the value is null.
        /// </summary>
        public void SetCachedValue()
        {
            CachedValue = Value;
            UpdateEditState();
        }

        public object Value
        {
            get
            {
                return _value;
            }

            set
            {
                // The raw input is stored first. Valid input is then replaced by its converted
                // form, and invalid input is kept as given with an error recorded.
                _value = value;

                // Null and unknown values skip validation and clear earlier errors.
                if (value == null || value is UnknownValue)
                {
                    _errors.Clear();
                    UpdateEditState();
                    return;
                }

                string err = "";
                // Assumes the bound definition is simple; any other type makes this cast throw.
                SimpleAttributeDefinition simpleAttrDefn = (SimpleAttributeDefinition)Attribute.AttributeBindingDefinition.RefAttributeDefinition;

                switch (simpleAttrDefn.ValueType)
                {
                    case AttrValueTypes.Enumeration:
                    case AttrValueTypes.Boolean:

                        // Only a boxed short passes. A boxed int 3 is rejected even when code 3 is
                        // permitted.
                        if (value is short)
                        {
                            short newValue = (short)value;
                            if (simpleAttrDefn.PermittedValues.Any(x => x.Code == newValue))
                            {
                                _value = newValue;
                            }
                            else
                            {
                                err = "Not a valid code value!";
                            }
                        }
                        else
                        {
                            err = "Not a valid code value!";
                        }
                        break;
                    case AttrValueTypes.Integer:

                        int intVal;
                        // Parses the text form, so the string "42" becomes int 42, and the double
                        // 3.5 prints as "3.5" and fails.
                        if (Int32.TryParse(value.ToString(), out intVal))
                        {
                            _value = intVal;
                        }
                        else
                        {
                            err = "Not a valid integer value!";
                        }
                        break;
                    case AttrValueTypes.Real:

                        double dblVal;
                        // double.TryParse uses the current culture, so the decimal separator it
                        // accepts depends on that culture.
                        if (double.TryParse(value.ToString(), out dblVal))
                        {
                            _value = dblVal;
                        }
                        else
                        {
                            err = "Not a valid real value!";
                        }
                        break;
                    // Other value types are stored unchanged and raise no error.
                    default:
                        break;
                }

                // Only the most recent assignment's error is kept.
                _errors.Clear();
                if (err != "")
                {
                    _errors.Add(err);
                }

                UpdateEditState();
            }
        }

        public List<string> Errors
        {
            get
            {
                return _errors;
            }
        }

        public override EditState EditState { get { return _editState; } }

        /// <summary>
        /// Decision order: both values null gives Null; equal values give Clean; no baseline gives
        /// New; no current value gives Deleted; otherwise Modified. For example, a baseline of 5
        /// with a current value of null gives Deleted. The parent is notified only when the state
        /// actually changes.
        /// </summary>
        private void UpdateEditState()
        {
            EditState newEditState =
                CachedValue == null && Value == null ? EditState.Null :
                        AreEqual(CachedValue, Value) ? EditState.Clean :
                        CachedValue == null ? EditState.New :
                        Value == null ? EditState.Deleted :
                        EditState.Modified;

            if (newEditState != _editState)
            {
                _editState = newEditState;
                Attribute.UpdateEditState();
            }
        }

        /// <summary>
        /// The result is Deleted when a baseline exists and Null otherwise;
        /// DeleteInstanceAtLogicalIndex relies on this to drop instances that were never saved.
        /// </summary>
        public override void Delete()
        {
            Value = null;
        }

        /// <summary>
        /// Values must have exactly the same runtime type, so int 5 against double 5.0 counts as
        /// Modified.
        /// </summary>
        private bool AreEqual(object obj1, object obj2)
        {
            if (obj1 == null && obj2 == null)
                return true;

            if (obj1 == null || obj2 == null) return false;
            if (obj1.GetType() != obj2.GetType()) return false;
            if (obj1 is double)
                return DoubleEquals((double)obj1, (double)obj2, 1e-20);
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Relative comparison. With 100 and 101 and an epsilon of 0.01, the difference is 1 / 101
        /// ≈ 0.0099, so they match. The epsilon of 1e-20 used by AreEqual makes the comparison
        /// practically exact.
        /// </summary>
        public static bool DoubleEquals(double value1, double value2, double epsilon)
        {
            // if the value are equal, no further computations are needed
            if (value1.Equals(value2)) return true;

            // infinity and NaN only match themselves exactly
            if (double.IsInfinity(value1) | double.IsNaN(value1)) return value1.Equals(value2);
            if (double.IsInfinity(value2) | double.IsNaN(value2)) return value1.Equals(value2);

            // The larger magnitude is used, so the ratio is never negative.
            double largerValue = Math.Max(Math.Abs(value1), Math.Abs(value2));
            if (largerValue.Equals(0)) largerValue = Math.Min(value1, value2);
            // epsilon of 0.01, for example means a difference of 1% (larger - smaller)/larger is allowed
            return Math.Abs(value1 - value2) / largerValue <= epsilon;
        }

        /// <summary>
        /// Reassigning the baseline reruns validation and leaves the state Clean, or Null when
        /// there was no baseline.
        /// </summary>
        public override void RevertChanges()
        {
            Value = CachedValue;
        }
    }


    class ComplexInstance : Instance
    {
        public List<IAttribute> SubAttributes { get; set; } = new List<IAttribute>();

        private EditState _editState;

        /// <summary>
        /// Creates one empty sub-attribute per binding of the complex definition, choosing the
        /// generic type from RefAttributeDefinition. CreateANullInstance fills them afterwards.
        /// Subscribing to each child makes any child change recompute this instance's state.
        /// </summary>
        public ComplexInstance(Attribute<ComplexInstance> complexAttr)
        {
            Attribute = complexAttr;
            foreach (AttributeBindingDefinition attrBinding in ((ComplexAttributeDefinition)complexAttr.AttributeBindingDefinition.RefAttributeDefinition).AttributeBindings)
            {
                if (attrBinding.RefAttributeDefinition is SimpleAttributeDefinition)
                {
                    Attribute<SimpleInstance> attr = new Attribute<SimpleInstance>(attrBinding);
                    attr.PropertyChanged += Attr_PropertyChanged;
                    SubAttributes.Add(attr);
                }
                else
                {
                    Attribute<ComplexInstance> attr = new Attribute<ComplexInstance>(attrBinding);
                    attr.PropertyChanged += Attr_PropertyChanged;
                    SubAttributes.Add(attr);
                }
            }
        }

        private void Attr_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateEditState();
        }

        public object DBRow { get; set; }

        /// <summary>
        /// Leaves the subattributes in place and deletes their instances; this instance's state is
        /// then derived from what remains.
        /// </summary>
        public override void Delete()
        {
            SubAttributes.ForEach(x => x.DeleteAllInstances());
        }

        public override EditState EditState { get { return _editState; } }

        /// <summary>
        /// Null children are ignored in every test after the first. Children {New, Null} give New,
        /// and {Clean, Deleted} give Modified. An empty SubAttributes list gives Null. A change is
        /// passed to the owning attribute, which continues the cascade.
        /// </summary>
        private void UpdateEditState()
        {
            EditState newEditState =
                SubAttributes.All(x => x.EditState == EditState.Null) ? EditState.Null :
                        SubAttributes.All(x => x.EditState == EditState.New || x.EditState == EditState.Null) ? EditState.New :
                        SubAttributes.All(x => x.EditState == EditState.Deleted || x.EditState == EditState.Null) ? EditState.Deleted :
                        SubAttributes.All(x => x.EditState == EditState.Clean || x.EditState == EditState.Null) ? EditState.Clean :
                        EditState.Modified;
            if (newEditState != _editState)
            {
                _editState = newEditState;
                Attribute.UpdateEditState();
            }
        }

        public override void RevertChanges()
        {
            foreach (IAttribute childAttr in this.SubAttributes)
            {
                childAttr.RevertChanges();
            }
        }
    }

    /// <summary>
    /// Holds the instances of one binding in order. Instances marked Deleted remain in the list
    /// until RemoveAllDeletedInstances, so the public index methods translate a logical position,
    /// which skips deleted instances, into a list position.
    /// </summary>
    class Attribute<T> : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IAttribute where T : Instance
    {
        public List<T> Instances { get; } = new List<T>();
        private EditState _editState;

        public Attribute(AttributeBindingDefinition attrBinding)
        {
            AttributeBindingDefinition = attrBinding;
        }

        public AttributeBindingDefinition AttributeBindingDefinition { get; }

        /// <summary>
        /// Counts instances that are not deleted, including those with a null value.
        /// </summary>
        public int CountInstancesInclNulls
        {
            get
            {
                return Instances.Count(x => x.EditState != EditState.Deleted);
            }
        }
        /// <summary>
        /// Counts only instances that are not deleted and have a value; Errors checks multiplicity
        /// against this count.
        /// </summary>
        public int CountInstancesExclNulls
        {
            get
            {
                return Instances.Count(x => x.EditState != EditState.Deleted && x.EditState != EditState.Null);
            }
        }
        public int CountAllInstances
        {
            get
            {
                return Instances.Count;
            }
        }

        public EditState EditState { get { return _editState; } }

        /// <summary>
        /// Uses the same rollup rules as ComplexInstance, and an empty list gives Null.
        /// PropertyChanged is raised even when the state is unchanged, so the owning
        /// ComplexInstance or Feature always recomputes.
        /// </summary>
        public void UpdateEditState()
        {
            EditState newEditState =
                Instances.All(x => x.EditState == EditState.Null) ? EditState.Null :
                        Instances.All(x => x.EditState == EditState.New || x.EditState == EditState.Null) ? EditState.New :
                        Instances.All(x => x.EditState == EditState.Deleted || x.EditState == EditState.Null) ? EditState.Deleted :
                        Instances.All(x => x.EditState == EditState.Clean || x.EditState == EditState.Null) ? EditState.Clean :
                        EditState.Modified;

            if (newEditState != _editState)
            {
                _editState = newEditState;
            }
            NotifyPropertyChanged("EditState");
        }

        /// <summary>
        /// Reports at most one message, testing the upper bound first. For example, with lower = 1,
        /// upper = 1 and instances {Null}, the count is 0 and the message is "... must have at
        /// least 1 instance!".
        /// </summary>
        public List<string> Errors
        {
            get
            {
                List<string> errors = new List<string>();

                int upper = AttributeBindingDefinition.MultiplicityUpper;
                int lower = AttributeBindingDefinition.MultiplicityLower;
                if (upper > 0 && CountInstancesExclNulls > upper)
                {
                    string strUpper = upper == 1 ? "1 instance!" : upper + " instances!";
                    errors.Add(AttributeBindingDefinition.RefAttributeCode + " can not have more than " + strUpper);
                }
                else if (CountInstancesExclNulls < lower)
                {
                    string strLower = lower == 1 ? "1 instance!" : lower + " instances!";
                    errors.Add(AttributeBindingDefinition.RefAttributeCode + " must have at least " + strLower);
                }
                return errors;
            }
        }

        /// <summary>
        /// The instance must be of type T, or the cast throws InvalidCastException.
        /// </summary>
        public void AddInstance(Instance instance)
        {
            Instances.Add((T)instance);
            UpdateEditState();
        }

        /// <summary>
        /// Collects the positions of instances that are not deleted. With states [Clean, Deleted,
        /// New], logical 1 maps to position 2. When inserting, logical 2 (equal to that count) maps
        /// to the last position plus 1, which is 3, and an attribute with no such instances inserts
        /// at 0. Indices beyond the range are returned unchanged.
        /// </summary>
        private int ActualIndexFromLogicalIndex(int logicalIndex, bool inserting = false)
        {
            List<int> indices = new List<int>();
            int count = 0;
            for (count = 0; count < Instances.Count; count++)
            {
                if (Instances[count].EditState != EditState.Deleted)
                {
                    indices.Add(count);
                }
            }

            int actualIndex = logicalIndex;
            if (logicalIndex < indices.Count())
            {
                actualIndex = indices.ElementAt(logicalIndex);
            }
            if (inserting)
            {
                if (indices.Count() == 0)
                {
                    actualIndex = 0;
                }
                else if (logicalIndex == indices.Count())
                {
                    actualIndex = indices.Last() + 1;
                }
            }
            return actualIndex;
        }

        public bool InsertInstanceAtLogicalIndex(int index, Instance instance)
        {
            int actualIndex = ActualIndexFromLogicalIndex(index, true);
            Instances.Insert(actualIndex, (T)instance);
            UpdateEditState();

            return true;
        }

        /// <summary>
        /// An instance whose state is Null after Delete was never saved and is removed outright.
        /// Any other instance stays in the list marked Deleted, so it can still be reverted.
        /// </summary>
        public bool DeleteInstanceAtLogicalIndex(int index)
        {
            int actualIndex = ActualIndexFromLogicalIndex(index, false);

            Instances[actualIndex].Delete();

            if (Instances[actualIndex].EditState == EditState.Null)
            {
                Instances.RemoveAt(actualIndex);
            }

            UpdateEditState();

            return true;
        }

        private void CleanNullInstances()
        {
            Instances.RemoveAll(x => x.EditState == EditState.Null);
        }

        /// <summary>
        /// Deletes every instance and then discards those that became Null, so only Deleted
        /// instances that had a baseline remain.
        /// </summary>
        public void DeleteAllInstances()
        {
            Instances.ForEach(x => x.Delete());
            CleanNullInstances();
            UpdateEditState();
        }

        /// <summary>
        /// Physically drops Deleted instances, for example once a deletion no longer needs to be
        /// tracked.
        /// </summary>
        public void RemoveAllDeletedInstances()
        {
            Instances.RemoveAll(x => x.EditState == EditState.Deleted);
            UpdateEditState();
        }

        /// <summary>
        /// Walks backward so that RemoveAt does not shift instances not yet visited. New and Null
        /// instances are removed; Modified and Deleted ones restore their own baselines.
        /// </summary>
        public void RevertChanges()
        {
            for (int i = Instances.Count - 1; i >= 0; i--)
            {
                if (Instances[i].EditState != EditState.Clean)
                {
                    if (Instances[i].EditState == EditState.New || Instances[i].EditState == EditState.Null)
                    {
                        Instances.RemoveAt(i);
                    }
                    else
                    {
                        Instances[i].RevertChanges();
                    }
                }
            }
            UpdateEditState();
        }
    }

    /// <summary>
    /// Editable attribute set for one feature or information object, built from the matching
    /// definition's attribute bindings.
    /// </summary>
    class Feature
    {
        /// <summary>
        /// Holds either definition type; the AttributeBindings property recovers the list from
        /// whichever one is stored.
        /// </summary>
        private FeatureCatalogBase _featureOrInfoDefinition;
        private EditState _editState;

        public List<IAttribute> Attributes { get; set; } = new List<IAttribute>();

        public Feature(FeatureDefinition featDefn, FeatureCatalog featCatalog)
        {
            _featureOrInfoDefinition = featDefn;
            InitializeAttributes(featDefn.AttributeBindings, featCatalog);
        }

        public Feature(InformationDefinition infoDefn, FeatureCatalog featCatalog)
        {
            _featureOrInfoDefinition = infoDefn;
            InitializeAttributes(infoDefn.AttributeBindings, featCatalog);
        }

        /// <summary>
        /// Resolves each binding's kind through the catalog by code, not through
        /// RefAttributeDefinition, so a code missing from both tables becomes a complex attribute.
        /// No instances are created here.
        /// </summary>
        private void InitializeAttributes(List<AttributeBindingDefinition> attrBindings, FeatureCatalog featCatalog)
        {
            foreach (AttributeBindingDefinition attrBinding in attrBindings)
            {
                if (featCatalog.GetAttributeDefinition(attrBinding.RefAttributeCode) is SimpleAttributeDefinition)
                {
                    Attribute<SimpleInstance> attr = new Attribute<SimpleInstance>(attrBinding);
                    attr.PropertyChanged += Attr_PropertyChanged;
                    Attributes.Add(attr);
                }
                else
                {
                    Attribute<ComplexInstance> attr = new Attribute<ComplexInstance>(attrBinding);
                    attr.PropertyChanged += Attr_PropertyChanged;
                    Attributes.Add(attr);
                }
            }
        }

        private void Attr_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateEditState();
        }

        public void PopulateMandatoryAttributes()
        {
            PopulateMandatoryAttributesRec(this.Attributes);
        }

        private void PopulateMandatoryAttributesRec(List<IAttribute> attributes)
        {
            foreach (IAttribute attr in attributes)
            {
                // Optional attributes are never populated.
                if (attr.AttributeBindingDefinition.MultiplicityLower == 0) continue;

                // Runs only when fewer live instances exist than the lower bound. It appends
                // unknown values until the lower bound is met.
                if (attr.CountInstancesInclNulls < attr.AttributeBindingDefinition.MultiplicityLower)
                {
                    // Simple attributes receive UnknownValue instances from existingCount up to
                    // the lower bound: with a lower bound of 3 and 1 existing instance, 2 are
                    // added. Complex attributes get no new instances and are descended into only
                    // through their existing instances.
                    int existingCount = attr.CountInstancesInclNulls;
                    for (int i = 0; i < attr.AttributeBindingDefinition.MultiplicityLower; i++)
                    {
                        Attribute<SimpleInstance> simpleAttr = attr as Attribute<SimpleInstance>;
                        if (simpleAttr != null)
                        {
                            if (i >= existingCount)
                                simpleAttr.AddInstance(new SimpleInstance(simpleAttr, new UnknownValue()));
                        }
                        else if (i < existingCount)
                        {
                            PopulateMandatoryAttributesRec(((Attribute<ComplexInstance>)attr).Instances[i].SubAttributes);
                        }
                    }
                }
            }
        }

        public object DBRow { get; set; }

        public List<AttributeBindingDefinition> AttributeBindings
        {
            get
            {
                return (_featureOrInfoDefinition as FeatureDefinition)?.AttributeBindings ?? (_featureOrInfoDefinition as InformationDefinition)?.AttributeBindings;
            }
        }

        public EditState EditState { get { return _editState; } }

        /// <summary>
        /// Uses the same rollup rules as Attribute&lt;T&gt; but only stores the result and raises
        /// no notification.
        /// </summary>
        private void UpdateEditState()
        {
            EditState newEditState =
                    Attributes.All(x => x.EditState == EditState.Null) ? EditState.Null :
                        Attributes.All(x => x.EditState == EditState.New || x.EditState == EditState.Null) ? EditState.New :
                        Attributes.All(x => x.EditState == EditState.Deleted || x.EditState == EditState.Null) ? EditState.Deleted :
                        Attributes.All(x => x.EditState == EditState.Clean || x.EditState == EditState.Null) ? EditState.Clean :
                        EditState.Modified;
            if (newEditState != _editState)
            {
                _editState = newEditState;
            }
        }

        /// <summary>
        /// Clean and Null attributes are skipped; every other attribute reverts its own instances.
        /// </summary>
        public void RevertChanges()
        {
            foreach (IAttribute attr in Attributes)
            {
                if (attr.EditState != EditState.Clean && attr.EditState != EditState.Null)
                    attr.RevertChanges();
            }
        }
    }
}
