/*
 * Geoprocessing value controls that edit an expression with a query builder expression whose
 * source items come from the parameter's value XML. A call to setValueRaw records the requested
 * value and XML, turns each source item into a layer, standalone table, field list or data
 * connection through from_element, and reinitializes the expression only when its text or sources
 * differ. A call made while one is running just records its value; the running call then repeats
 * itself with the newest value. getValueRaw and the focus handler copy the expression text back
 * into Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.GeoProcessing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
	/// <summary>
	/// Uses the base behaviour as is, so the expression is initialized with the aggregate flag
	/// false.
	/// </summary>
	[ValueControlBase.gpControlAttribute("component/gpExpression.xaml")]
	internal class gpExpression : gpExpressionBase
	{
		public gpExpression() : base()
		{
		}
	}

	/// <summary>
	/// Differs from gpExpression only in setting the aggregate flag, which is passed to every
	/// InitializeAsync call.
	/// </summary>
	[ValueControlBase.gpControlAttribute("component/gpExpression.xaml")]
	internal class gpExpression2 : gpExpressionBase
	{
		public gpExpression2() : base()
		{
			_baggregate = true;
		}
	}

	internal class gpExpressionBase : ValueControlBase, IDisposable
	{
		private bool _isDisposed = false;
		private object lastSetValueLock = new object();
		/// <summary>
		/// The newest requested value and the XML at that moment; after an update they are compared
		/// to spot a newer request.
		/// </summary>
		private string lastSetValue = string.Empty;
		private string lastXMLValue = string.Empty;
		internal bool _baggregate = false;
		private QueryBuilderExpression _queryExpression;
		/// <summary>
		/// Set while setValueRaw is running so nested calls return early.
		/// </summary>
		private bool _inSetValueRaw = false;
		private QueryBuilderControlInternalOptions _queryBuilderOptions;

		public gpExpressionBase()
			: base()
		{
			_queryExpression = new QueryBuilderExpression();
			_queryBuilderOptions = new QueryBuilderControlInternalOptions("gpExpression") { ShowFieldSettings = true, AddEmptyExpressionInEditMode = true, ShowStartPage = false };
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// Set before releasing anything so that setValueRaw work still pending after an
				// await sees it and stops.
				_isDisposed = true;
				if (disposing)
				{
					if (_queryExpression != null)
					{
						DisposeQueryExpression();
					}
				}
			}
		}

		private void DisposeQueryExpression()
		{
			if (_queryExpression != null)
			{
				_queryExpression.Dispose();
				_queryExpression = null;
			}
		}

		/// <summary>
		/// An "empty" attribute or a negative layer_id gives null, and a layer_id is looked up
		/// first as a layer, then as a standalone table. Otherwise a Fields child is deserialized
		/// on the QueuedTask thread, or else the element text is used as a data connection.
		/// Exceptions in those last two branches give null.
		/// </summary>
		private static async Task<object> from_element(XElement it)
		{
			if (it.Attribute("empty") != null)
			{
				return null;
			}
			XAttribute lyrid = it.Attribute("layer_id");
			if (lyrid != null)
			{
				int layerid = Convert.ToInt32(lyrid.Value);
				if (layerid >= 0)
				{
					object r = ControlUtilities.MappingInternal.GetLayer(layerid);
					if (r == null)
					{
						r = ControlUtilities.MappingInternal.GetStandaloneTable(layerid);
					}
					return r;
				}
				return null;
			}
			try
			{
				string fields = it.Element("Fields")?.ToString();
				if (!string.IsNullOrEmpty(fields))
				{
					return await QueuedTask.Run(() =>
					{
						return XmlUtil.DeserializeXMLEx<Fields>(fields, false);
					});
				}
				return await ControlUtilities.CreateDataConnection(it.Value);
			}
			catch { }
			return null;
		}

		public override async void setValueRaw(string val)
		{
			if (_isDisposed)
			{
				return;
			}
			// TryEnter does not wait, so if the lock is held the snapshot stays as it was.
			if (Monitor.TryEnter(lastSetValueLock))
			{
				lastSetValue = val;
				lastXMLValue = _valueXml.ToString();
				Monitor.Exit(lastSetValueLock);
			}
			if (_inSetValueRaw)
			{
				return;
			}
			_inSetValueRaw = true;
			// The base value is set before the first await, so the base sees the new value even
			// while the expression is still being rebuilt.
			base.setValueRaw(val);
			try
			{
				await setValueRawInternal(val);
			}
			catch { }
			_inSetValueRaw = false;
			bool recallSetValueRaw = false;
			if (Monitor.TryEnter(lastSetValueLock))
			{
				// For example, if "A" is being applied and a nested call records "B", the strings
				// differ, so setValueRaw("B") runs next.
				recallSetValueRaw = (!string.Equals(lastSetValue, val));
				if (!recallSetValueRaw)
				{
					recallSetValueRaw = (!string.Equals(_valueXml.ToString(), lastXMLValue));
				}
				Monitor.Exit(lastSetValueLock);
			}
			if (recallSetValueRaw)
			{
				setValueRaw(lastSetValue);
			}
		}

		private async Task setValueRawInternal(string val)
		{
			IEnumerable<XElement> listofinputs = _valueXml.Element("source")?.Elements("item");
			if (listofinputs == null)
			{
				if (_valueXml.Element("choice")?.HasElements ?? false)
				{
					// Choice items become item elements whose text is the key, so from_element
					// treats each key as data connection text.
					listofinputs = _valueXml.Element("choice").Elements("item").Select(it => new XElement("item", it.Attribute("key")?.Value));
				}
			}
			// With no source items, the expression is initialized with an empty source list, and
			// only when its text differs.
			if (listofinputs == null)
			{
				if (_queryExpression.Text != val)
				{
					await _queryExpression.InitializeAsync(new object[] { }, val, Progressor.None, _baggregate);
				}
				return;
			}
			if (_isDisposed)
			{
				return;
			}
			// Null results are filtered out after all lookups finish, so an unresolved item
			// reduces the count and forces reinitialization.
			object[] added = (await Task.WhenAll(listofinputs.Select(from_element).Where(it => it != null))).Where(it => it != null).ToArray();
			if (_isDisposed)
			{
				return;
			}
			string expressiontext = val;
			int numsourceitems = (int)(_queryExpression.SourceItems?.Count() ?? 0);
			bool doReInit = (!string.Equals(_queryExpression.Text, expressiontext)) || numsourceitems != added.Count();
			// Items are compared in pairs: by type, then by URI for map members, by dataset and
			// workspace string for data connections, and by serialized XML otherwise.
			for (int n = 0; n < numsourceitems && !doReInit; ++n)
			{
				object o = added[n];
				object q = ((object[])_queryExpression.SourceItems)[n];
				if ((o == null) || (q == null) || (o.GetType() != q.GetType()))
				{
					doReInit = true;
					continue;
				}
				else if (o is MapMember)
				{
					doReInit = !string.Equals((o as MapMember).URI, (q as MapMember).URI);
				}
				else if (o is ArcGIS.Core.CIM.CIMStandardDataConnection)
				{
					ArcGIS.Core.CIM.CIMStandardDataConnection scon = (o as ArcGIS.Core.CIM.CIMStandardDataConnection);
					ArcGIS.Core.CIM.CIMStandardDataConnection qcon = (q as ArcGIS.Core.CIM.CIMStandardDataConnection);
					doReInit = !string.Equals(scon.Dataset, qcon.Dataset) || !string.Equals(scon.WorkspaceConnectionString, qcon.WorkspaceConnectionString);
				}
				else if (o is System.Xml.Serialization.IXmlSerializable && q is System.Xml.Serialization.IXmlSerializable)
				{
					doReInit = !string.Equals(XmlUtil.SerializeObject(o), XmlUtil.SerializeObject(q));
				}
			}
			if (doReInit)
			{
				await _queryExpression.InitializeAsync(added, expressiontext, Progressor.None, _baggregate);
				// Reinitializing can change IsInvalidSource, so bindings to IsSimpleExpression are
				// refreshed.
				notify(() => IsSimpleExpression);
			}
		}

		public QueryBuilderExpression QueryExpression
		{
			get
			{
				return _queryExpression;
			}
			set
			{
				// The old expression is disposed only when a different instance replaces it.
				if (_queryExpression != value)
				{
					DisposeQueryExpression();
				}
				_queryExpression = value;
			}
		}

		public QueryBuilderControlInternalOptions QueryBuilderOptions
		{
			get
			{
				return _queryBuilderOptions;
			}
		}

		public bool IsSimpleExpression
		{
			get
			{
				// False when there is no expression as well as when its source is invalid.
				return _queryExpression?.IsInvalidSource == false;
			}
		}

		protected override void assignType(XElement typeXml)
		{
			base.assignType(typeXml);
		}

		public void OnFocusUI(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only on focus loss, when NewValue is false, is the edited text pushed into Value.
			if (!((bool)e.NewValue) && Value != _queryExpression.Text)
			{
				Value = _queryExpression.Text;
			}
		}

		public override string getValueRaw()
		{
			if (_queryExpression != null)
			{
				// Copies the edited text into Value first so that the base returns the current
				// expression.
				if (Value != _queryExpression.Text)
				{
					Value = _queryExpression.Text;
				}
			}
			return base.getValueRaw();
		}
	}
}
