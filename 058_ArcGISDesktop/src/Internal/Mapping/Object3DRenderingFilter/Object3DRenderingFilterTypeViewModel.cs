/*
 * Holds one filter attribute's name and its list of value view models, and turns the checked
 * values into a filter expression string through the BuildingSceneLayer append helpers.
 * Demolished-phase attributes get special handling when no value is checked. The reset command
 * sets every value's IsChecked from the created-phase flag. DisplayName is computed once in the
 * constructor and otherwise only when UpdateDisplayName is called, so it does not follow later
 * changes to IsChecked by itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Object3DRenderingFilterResLoc = ArcGIS.Desktop.Internal.Mapping.LocalResources.Object3DRenderingFilterRes;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	public class Object3DRenderingFilterTypeViewModel : PropertyChangedBase, IDisposable
	{
		
		private string _name;
		private string _displayName;
		private List<Object3DRenderingFilterValueViewModel> _values;
		private readonly esriFieldType _fieldType;
		private readonly bool _isDemolishedPhase;
		private readonly bool _isCreatedPhase;
		private readonly bool _includeNullDemolishedFeatures;
		private readonly bool _isNumeric;
		private bool _disposed = false;
		private bool _isVisible = false;

		/// <summary>
		/// Name and Values go through their setters, so UpdateDisplayName can read them when it
		/// runs at the end.
		/// </summary>
		public Object3DRenderingFilterTypeViewModel(string name, List<Object3DRenderingFilterValueViewModel> values, esriFieldType fieldType, bool isDemolishedPhase, bool isCreatedPhase,  bool includeNullDemolishedFeatures, bool isVisible)
		{
			Name = name;
			Values = values;
			_fieldType = fieldType;
			_isDemolishedPhase = isDemolishedPhase;
			_isCreatedPhase = isCreatedPhase;
			_includeNullDemolishedFeatures = includeNullDemolishedFeatures;
			_isNumeric = IsNumeric(fieldType);
			_isVisible = isVisible;
			UpdateDisplayName();

			ResetFilterValuesCmd = new RelayCommand(()=>
			{
				ResetFilterValues();
			}, true);
		}

		public string Name
		{
			get => _name;
			set
			{
				SetProperty(ref _name, value, "Name");
			}
		}

		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				SetProperty(ref _displayName, value, "DisplayName");
			}
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				SetProperty(ref _isVisible, value, "IsVisible");
			}
		}

		public List<Object3DRenderingFilterValueViewModel> Values
		{
			get => _values;
			set
			{
				SetProperty(ref _values, value, "Values");
			}
		}

		public RelayCommand ResetFilterValuesCmd{ get; private set; }

		public string ToExpression()
		{
			var script = new StringBuilder();
			// With an empty Values list, this branch is skipped and the plain branch below yields
			// an empty string.
			if(_isDemolishedPhase && Values.Any())
			{
				// When no value is checked in the demolished phase, every value is passed to
				// AppendDemolishedPhaseExpr rather than no value at all.
				if(Values.All(p => !p.IsChecked))
				{
					var sb = new StringBuilder();
					foreach(var v in Values.Select(p => p.Name))
					{
						BuildingSceneLayer.AppendDemolishedPhaseExpr(Name, v, _isNumeric, sb);
					}
					if(_includeNullDemolishedFeatures)
					{
						// For example, with Name "D" and built text X, the result is "( D IS NULL
						// OR ( X ))".
						script.AppendFormat("( {0} IS NULL OR ( {1} ))", Name, sb); //filter null or not demolished
					}
					else
					{
						script.Append(sb); //Just filter by not demolished only
					}
				}
				else
				{
					// If at least one value is checked, only the checked values contribute, the
					// same as for any other attribute.
					foreach(var v in Values.Where(p => p.IsChecked).Select(p => p.Name))
					{
						BuildingSceneLayer.AppendExpr(Name, v, _isNumeric, script);
					}
				}
			}
			else
			{
				foreach(var v in Values.Where(p => p.IsChecked).Select(p => p.Name))
				{
					BuildingSceneLayer.AppendExpr(Name, v, _isNumeric, script);
				}
			}
			return script.ToString();
		}
		
		internal void UpdateDisplayName()
		{
			// For example, with three values of which two are checked, FilterTypeFormat is filled
			// with Name and 2; with none checked, the plain Name is shown.
			if (Values != null && Values.Count(p => p.IsChecked) > 0)
			{
				DisplayName = String.Format(Object3DRenderingFilterResLoc.FilterTypeFormat, Name, Values.Count(p => p.IsChecked));
			}
			else
			{
				DisplayName = Name;
			}
		}
		
		internal void ResetFilterValues()
		{
			if (Values == null)
			{
				return;
			}
			foreach (var value in Values)
			{
				// Every value ends up checked for the created phase and unchecked otherwise;
				// DisplayName is not refreshed here.
				value.IsChecked = _isCreatedPhase;
			}
		}

		/// <summary>
		/// The result is passed as the isNumeric argument to the expression helpers; any other
		/// field type, such as a string, gives false.
		/// </summary>
		internal static bool IsNumeric(esriFieldType ft)
		{
			return ft == esriFieldType.Integer ||
				   ft == esriFieldType.SmallInteger ||
				   ft == esriFieldType.Single ||
				   ft == esriFieldType.Double ||
				   ft == esriFieldType.OID;
		}

		public void Dispose()
		{
			// A second call returns at once, so the command is disconnected at most once.
			if (_disposed == true)
				return;

			if(ResetFilterValuesCmd != null)
			{
				ResetFilterValuesCmd.Disconnect();
			}
			_disposed = true;
		}
	}
}
