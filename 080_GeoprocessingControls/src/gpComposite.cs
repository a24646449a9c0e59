/*
 * A composite parameter control keeps one child value control for each member data type of the
 * parameter and shows one of them at a time. assignType builds the children from copies of the
 * type XML, and bind connects them, so assignType must run first. setValueRaw picks the child
 * whose data type matches the value XML and passes the value on to it. getValueRaw reads the value
 * back from that child. Each child uses this control as its IValueEdit host, and most calls are
 * passed on to the composite's own host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	#region value controls for the system data types

	[gpControlAttribute("component/gpComposite.xaml")]
	class gpComposite : ValueControlBase, IValueEdit
	{
		/// <summary>
		/// Stays null until assignType runs, and bind and setValueRaw read it without a null check,
		/// so assignType has to come first.
		/// </summary>
		public IReadOnlyList<ValueControlBase> CtrlList { get { return _items; } }
		List<ValueControlBase> _items = null;
		ValueControlBase _itemControl = null;
		public ValueControlBase ItemControl
		{
			get => _itemControl;
			set
			{
				// A null value is ignored, so the selection can never be cleared. Choosing a
				// different child reports the composite, not the child, to the host through
				// UpdateValue.
				if (value != null && !object.Equals(_itemControl, value))
				{
					_itemControl = value;
					((IValueEdit)this).UpdateValue(_itemControl);
					notify(() => ItemControl);
				}
			}
		}
		protected override void OnFocus(bool bActive)
		{
			base.OnFocus(bActive);

			if (!bActive && _itemControl != null)
			{
				// OnFocus is protected, so it is found by reflection across public and non-public
				// instance methods to pass the lost focus on to the active child.
				MethodInfo m = _itemControl.GetType().GetMethod("OnFocus", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
				if (m != null)
					m.Invoke(_itemControl, new object[] { bActive });
			}
		}
		protected override void assignType(XElement typeInfo)
		{
			base.assignType(typeInfo);

			// Each nested datatype element under typeInfo's datatype becomes a full copy of
			// typeInfo. The copy takes that member's displayname, and the member replaces the
			// outer datatype element, so each child sees an ordinary single-type parameter.
			_items = typeInfo
						.Element("datatype")
						.Elements("datatype")
						.Select(it =>
						{
							XElement xe = new XElement(typeInfo);
							// hack to keep ValueControlBase.createControl from originating composite.control
							xe.Attribute("control_guid")?.Remove();
							xe.Element("displayname").Value = it.Element("displayname").Value;
							xe.Element("datatype").ReplaceWith(it);
							return createControl(xe);
						}
						)
						.ToList();
			// If there are no member types, no child is active and getValueRaw falls back to the
			// base Value.
			if (_items.Count > 0)
				_itemControl = _items[0];
		}
		/// <summary>
		/// Builds the same per-member XML copies as assignType but creates no controls, so the
		/// static schema builder can use it.
		/// </summary>
		static List<XElement> getCompositeTypes(XElement tXml)
		{
			return tXml
						.Element("datatype")
						.Elements("datatype")
						.Select(it =>
						{
							XElement xe = new XElement(tXml);
							// hack to keep ValueControlBase.createControl from originating composite.control
							xe.Attribute("control_guid")?.Remove();
							xe.Element("displayname").Value = it.Element("displayname").Value;
							xe.Element("datatype").ReplaceWith(it);
							return xe;
						}
						).ToList();
		}

		[gpControlMapSchema]
		public static Dictionary<string, object> CreateAISkillSchema(Dictionary<string, object> jsonSchema, XElement tXml, XElement vXml)
		{

			string name = tXml.Attribute("name").Value;
			string displayName = tXml.Element("displayname").Value;

			var types = getCompositeTypes(tXml)
						.Select(it =>
						{

							// Each member schema starts from a shallow copy of the incoming
							// dictionary, so no member's additions leak into another's. The result
							// then holds only an "anyOf" key with one schema per member.
							Dictionary<string,object> ts = jsonSchema.ToDictionary(d=> d.Key, d=>d.Value);
							AssistantExtensionUtilities.getAIParameterSchema(ts, it, vXml);
							return ts;
						}).ToArray();
			jsonSchema = new Dictionary<string, object>() { {
					"anyOf",types } };
			return jsonSchema;
		}
		public override void bind(IValueEdit toolViewModel)
		{
			// The children are bound to the composite before it binds to the tool view model, so
			// their host calls land in this class's IValueEdit methods.
			_items.ForEach(it => it.bind(this));
			base.bind(toolViewModel);
		}
		public override void setValueRaw(string val)
		{
			// Without a datatype attribute on the value XML, the children are left as they are and
			// only the base value is stored.
			XAttribute at = _valueXml?.Attribute("datatype");
			if (at != null)
			{
				string data_type_name = at.Value;

				// make sure the control assigned is the correct one for the value
				var tc = _items.SingleOrDefault(it => it.DataTypeName == data_type_name);
				// An empty value keeps whichever child is active now.
				if (!object.Equals(_itemControl, tc) && !string.Empty.Equals(val))
					_itemControl = tc;
				if (_itemControl != null)
				{
					// in case of a choicelist - specify which one was selected
					XElement __valueXml = new XElement(_valueXml);
					XElement choiceXml = __valueXml.Element("choice");
					if (choiceXml?.Attribute("type")?.Value == "choicelist")
					{
						// The child's position picks the matching nested choice; for example, the
						// second child, index 1, takes the second choice element.
						int index = _items.IndexOf(_itemControl);
						XElement selectedXml = choiceXml.Elements("choice").ElementAt(index);
						choiceXml.Remove();
						__valueXml.Add(selectedXml);
					}

					_itemControl._valueXml = __valueXml;
					_itemControl.setValueRaw(val);
					notify(() => ItemControl);
					_itemControl.invalidateUI(false);
				}
			}
			base.setValueRaw(val);
		}
		public override string getValueRaw()
		{
			if (_itemControl != null)
			{
				int index = _items.IndexOf(_itemControl);
				// inside a value table do not add the extra #+# index to the value
				if (_host is gpValueTable)
					return _itemControl.getValueRaw();
				// For example, the second child holding "abc" gives "#1¦abc".
				return string.Format("#{0}¦{1}", index, _itemControl.getValueRaw());
			}
			return Value;
		}
		#region IValueEdit
		Task<string> IValueEdit.GetValueAsync(IValueControl paramViewModel)
		{
			// Only the active child's request is passed on, with the composite as the parameter so
			// the host resolves the composite's own parameter.
			if (_host != null && paramViewModel == _itemControl)
				return _host.GetValueAsync(this);
			//composite controls dont have a label so we are not tring to support runtime label related for tools in them			
			return Task.FromResult(default(string));
		}
		void IValueEdit.UpdateValue(IValueControl param)
		{
			// The child passed in is ignored; the host is always told that the composite changed.
			_host.UpdateValue(this);
		}
		Task<string> IValueEdit.getMetadataAsync(string paramName)
		{
			return _host.getMetadataAsync(paramName);
		}
		bool IValueEdit.NoLabels() { return true; }

		bool IValueEdit.add_many(IValueControl param, string[] values)
		{
			return _host.add_many(param, values);
		}

		IValueControl[] IValueEdit.GetDependency(IValueControl from)
		{
			// Children of a composite cannot ask for dependencies; any call throws.
			throw new NotSupportedException();
		}

		void IValueEdit.SetBusy(bool busy)
		{
		}
		#endregion


	}
	#endregion
}
