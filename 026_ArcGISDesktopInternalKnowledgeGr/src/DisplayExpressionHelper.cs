using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Class to form the display expression and manage the display expression engines
	/// </summary>
	internal class DisplayExpressionHelper
	{
		// key is Type Name and value is either the display expression engine cookie ID (long) or the simple property name (string).
		internal Dictionary<string, object> DisplayExpressionsMap { get; set; } = new();
		/// <summary>
		/// Guards DisplayExpressionsMap. Every read and write of the map takes this lock, but the
		/// engine calls run on QueuedTask outside it.
		/// </summary>
		private object _lockObject = new object();

		/// <summary>
		/// For the given type, creates the display expression cookie if it is not already created and updates it
		/// If creating from scratch, updates the <see cref="DisplayExpressionsMap"/> with cookie ID
		/// If already exists and the expression is not simple property, updates the expression in the engine and stores the cookie ID in the map
		/// If the expression is just a simple property expression, deletes any existing engine and just updates the <see cref="DisplayExpressionsMap"/> with the property name
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="expression"></param>
		/// <param name="dataConnectionXML"></param>
		public async Task CreateOrUpdateDisplayExpressionAsync(string typeName, string expression, string dataConnectionXML)
		{
			long displayExpressionEngineCookieID;
			string propertyLookup;
			// When the type has no entry or holds a property name, the cookie stays -1. Passing -1
			// to the engine call below therefore asks for a new engine, while an existing cookie
			// is updated in place.
			DecodeCookieObject(typeName, out displayExpressionEngineCookieID, out propertyLookup);
			if (Utilities.TryGetSimplePropertyExpression(expression, out var simpleProperty))
			{

				// If simple expression, we are not going to create the expression engine, but rather return the property.
				// Other than updating the map with the simple property name, we don't need to do anything else.
				// This also supports the scenario when the user is changing the display expression from Express -> Advanced
				// In such a case, we need to delete the existing engine and recreate it with the new expression
				if (displayExpressionEngineCookieID != -1)
				{
					// This must run before the property name is stored.
					// DeleteDisplayExpressionAsync decodes the current entry and removes it, so
					// running it afterwards would remove the new property name instead.
					await this.DeleteDisplayExpressionAsync(typeName);
				}
				lock(_lockObject)
				{
					DisplayExpressionsMap[typeName] = simpleProperty;
				}
			}
			else
			{

				var result = await QueuedTask.Run(() =>
				{
					try
					{
						// This reassigns the captured local, and the map update after the await
						// reads it. Only a successful call reaches the assignment.
						displayExpressionEngineCookieID = KnowledgeGraphModule.KGService_CreateOrUpdateDisplayExpressionEngine(displayExpressionEngineCookieID, expression, dataConnectionXML, typeName); return true;
					}
					catch (Exception ex)
					{
						Trace.TraceError($"{nameof(CreateOrUpdateDisplayExpressionAsync)} failed - {ex.Message}");
					}
					return false;
				});
				if (result)
				{
					lock(_lockObject)
					{
						DisplayExpressionsMap[typeName] = displayExpressionEngineCookieID;
					}
				}
				else
				{
					lock(_lockObject)
					{
						// An existing engine cookie is kept so the engine can still be deleted.
						// Otherwise the literal -1 is boxed as int, not long. DecodeCookieObject matches
						// neither case for it, so a failed type reads as having no entry at all.
						DisplayExpressionsMap[typeName] = displayExpressionEngineCookieID != -1 ? (object)displayExpressionEngineCookieID : -1;
					}
				}

			}
		}

		/// <summary>
		/// Executes the actual display expression.
		/// Checks if the type name is in the <see cref="DisplayExpressionsMap"/> and if there is an entry already present
		/// When an engine exists for the type, the named object is passed to the <see cref="KnowledgeGraphModule.KGService_ExecuteDisplayExpression(long, IGraphNamedObjectValue)"/> method to get the display expression
		/// For the simple expression values, we are not creating the engine and just returning the property value set in the map
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="ignov"></param>
		/// <returns></returns>
		public async Task<Tuple<bool, string, object>> ExecuteDisplayExpressionAsync(string typeName, esriDataSourcesGDB.IGraphNamedObjectValue ignov, bool showDomainCodeDescription = false, Dictionary<string, DomainDataHolder> domainDict = null)
		{
			long displayExpressionEngineCookieID;
			string propertyLookup;
			// Types with no entry, including those that failed engine creation, give (false, null,
			// null).
			if (!DecodeCookieObject(typeName, out displayExpressionEngineCookieID, out propertyLookup))
			{
				return new Tuple<bool, string, object>(false, null, null);
			}
			if (displayExpressionEngineCookieID != -1)
			{
				// full expression
				var result = await QueuedTask.Run(() =>
				{
					try
					{
						// Engine evaluation runs on the queued thread, while the simple-property
						// branch below runs on the caller's thread.
						var displayExpressionString = KnowledgeGraphModule.KGService_ExecuteDisplayExpression(displayExpressionEngineCookieID, ignov);
						return new Tuple<bool, string, object>(true, displayExpressionString, null);
					}
					catch (Exception ex)
					{
						Trace.TraceError($"{nameof(ExecuteDisplayExpressionAsync)} failed - {ex.Message}");
					}
					return new Tuple<bool, string, object>(false, null, null);
				});
				return result;
			}
			else if (!string.IsNullOrEmpty(propertyLookup))
			{
				// simple property
				ignov.QueryValueAndDataType(propertyLookup, out var value, out var valType);
				var gv = QueryResultRow.GetValue_NoNamedObjects(value, valType);
				// The domain lookup is keyed by the property name, so a coded value can replace
				// this formatted text.
				string returnValue = gv.ToString("D");
				returnValue = DisplayExpressionFromDomain(showDomainCodeDescription, domainDict, propertyLookup, value, returnValue);
				// The third item carries the raw property value, and the engine branch always
				// leaves it null.
				return new Tuple<bool, string, object>(true, returnValue, value);
			}
			else
			{
				return new Tuple<bool, string, object>(false, null, null);
			}
		}

		/// <summary>
		/// Returns returnValue unchanged when there is no dictionary, no entry for the property, no
		/// coded value domain or no matching code. The loop does not stop at a match, so the last
		/// matching code wins.
		/// </summary>
		internal static string DisplayExpressionFromDomain(bool showDomainCodeDescription, Dictionary<string, DomainDataHolder> domainDict, string propertyLookup, object pGraphValue, string returnValue)
		{
			if (domainDict != null && domainDict.TryGetValue(propertyLookup, out var domainForProperty))
			{
				if (domainForProperty.HasCodedValueDomain)
				{
					foreach (var codedValueModel in domainForProperty.CodedValues)
					{
						// For date-related domain types, only the date part is compared. A code of
						// 2024-05-01 00:00 matches a value of 2024-05-01 17:45.
						if (Utilities.IsDateTimeRelatedType(Utilities.GetEsriFieldTypeFromSupportedEsriFieldType(domainForProperty.DomainDataType).Value))
						{
							// Coded Value is actually a datetime representation (was not only a string match)
							// Compare only date portion of both the values and if matches, then only the value is set
							if (Utilities.AsDate(codedValueModel.Value).Equals(Utilities.AsDate(pGraphValue)))
							{
								if (showDomainCodeDescription)
								{
									returnValue = codedValueModel.Description;
								}
								else
								{
									Utilities.GetValueStringIfValueIsTemporalType(pGraphValue, Utilities.GetEsriFieldTypeFromSupportedEsriFieldType(domainForProperty.DomainDataType), out returnValue);
									// Ignore the status of the above conversion, if it fails, it will set the returnValue to the parameter value
								}
							}
						}
						else
						{
							// Codes and values are compared as case-insensitive strings, so a code
							// "A" matches a stored value "a". A null value never matches a code
							// whose text is non-null.
							if (String.Equals(codedValueModel.Value.ToString(), pGraphValue?.ToString(), StringComparison.OrdinalIgnoreCase))
							{
								// Without descriptions, the code's own text is returned, so the
								// value shows with the code's casing.
								returnValue = showDomainCodeDescription ? codedValueModel.Description : codedValueModel.Value.ToString();
							}
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// In express mode, since we do not know how to evaluate the simple property expression, we use the ExpressionResultValue property Get to return the result.
		/// </summary>
		/// <param name="no"></param>
		/// <returns></returns>
		public (bool, string) ExecuteSimpleDisplayExpression(QueryResultValue_NamedObject no, bool showDomainCodeDescription = false, Dictionary<string, DomainDataHolder> domainDict = null)
		{
			// Only property-name entries succeed here. Engine-cookie entries and types with no
			// entry return (false, null).
			if (!DecodeCookieObject(no.Type, out var displayExpressionEngineCookieID, out var propertyLookup))
			{
				return (false, null);
			}
			if (string.IsNullOrEmpty(propertyLookup))
			{
				return (false, null);
			}
			var result = no.DisplayExpressionValue;
			// Matching uses the object's DomainCode rather than its display text, which may
			// already be formatted.
			result = DisplayExpressionFromDomain(showDomainCodeDescription, domainDict, propertyLookup, no.DomainCode, result);
			return (true, result);
		}

		/// <summary>
		/// Get the cookie object from the map and decode it into cookie ID and property name
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="cookieID"></param>
		/// <param name="propertyLookup"></param>
		/// <returns>true if succeeded to get the values from the map</returns>
		private bool DecodeCookieObject(string typeName, out long cookieID, out string propertyLookup)
		{
			// The sentinels -1 and empty are set before the lookup, so callers can test them even
			// when false is returned.
			cookieID = -1;
			propertyLookup = string.Empty;
			lock (_lockObject)
			{
				if (!DisplayExpressionsMap.TryGetValue(typeName, out var cookieObject))
				{
					return false;
				}

				// Only a boxed long counts as an engine cookie.
				if (cookieObject is long)
				{
					cookieID = (long)cookieObject;
					return true;
				}

				if (cookieObject is string property)
				{
					propertyLookup = property;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// For a given type, deletes the display expression engine and removes the cookie ID from the <see cref="DisplayExpressionsMap"/>
		/// </summary>
		/// <param name="typeName"></param>
		public async Task DeleteDisplayExpressionAsync(string typeName)
		{
			long displayExpressionEngineCookieID;
			string propertyForExpression;
			// A type with no entry, or only an undecodable one, has nothing to delete.
			if (!DecodeCookieObject(typeName, out displayExpressionEngineCookieID, out propertyForExpression))
			{
				return;
			}

			if (displayExpressionEngineCookieID != -1)
			{
				var result = await QueuedTask.Run(() =>
				{
					try
					{
						KnowledgeGraphModule.KGService_DeleteDisplayExpressionEngine(displayExpressionEngineCookieID);
						return true;
					}
					catch (Exception ex)
					{
						Trace.TraceError($"{nameof(DeleteDisplayExpressionAsync)} failed - {ex.Message}");
					}
					return false;
				});
				// The map entry is removed only if the engine call succeeded, so after a failure
				// the type still points at its cookie.
				if (result)
				{
					lock (_lockObject)
					{
						DisplayExpressionsMap.Remove(typeName);
					}
				}
			}
			else if (!string.IsNullOrEmpty(propertyForExpression))
			{
				lock (_lockObject)
				{
					DisplayExpressionsMap.Remove(typeName);
				}
			}
		}
		/// <summary>
		/// Checks if the property is a simple property name.
		/// To do this, it decodes the cookie object. If the cookie was not created, but the string was added to the map, it becomes a simple property name
		/// This method is only called when there is at least one entry in the map for the type.
		/// </summary>
		/// <param name="typeName">The type name for which simple property has to be checked</param>
		/// <param name="propertyName">If successful, returns the simple property name</param>
		/// <returns></returns>
		internal bool HasSimplePropertyDisplayExpression(string typeName, out string propertyName)
		{
			propertyName = string.Empty;
			// When no entry decodes, this returns true with an empty property name.
			if (!DecodeCookieObject(typeName, out var cookieId, out var simpleProperty))
			{
				// ideally should not happen as per above comment.
				// But, if it is a bug, we can always go via the engine updation route
				return true;
			}
			if (cookieId == -1 && !string.IsNullOrEmpty(simpleProperty))
			{
				propertyName = simpleProperty;
				return true;
			}
			return false;

		}

		/// <summary>
		/// When executing a graph query, if the type is using an unsupported expression, this gets the actual value of the property as fallback.
		/// </summary>
		/// <param name="no">Named object on which the fallback has to be done</param>
		/// <returns></returns>
		internal string ExecuteFallbackDisplayExpression(QueryResultValue_NamedObject no, bool showDomainCodeDescription, Dictionary<string, DomainDataHolder> domainDict)
		{
			var result = no.DisplayExpressionValue;
			// The property is taken from the object itself, not from DisplayExpressionsMap, so
			// this works for types with no map entry.
			result = DisplayExpressionFromDomain(showDomainCodeDescription, domainDict, no.DisplayPropertyName, no.DomainCode, result);
			return result;
		}
	}

	/// <summary>
	/// Class to manage domain instances
	/// </summary>
	internal class DomainHelper
	{
		// Key is the type name, and the value is dictionary of property names and their DomainData.
		// We use a dictionary so that we don't need to loop through the list to find the property name, thus making it efficient
		internal Dictionary<string, Dictionary<string, DomainDataHolder>> DomainMap { get; } = new();
		private object _lockObject = new object();

		/// <summary>
		/// Processes essentially the IGraphHelperEdit.get_GraphPropertiesOfStructType method's return value to extract the Esri domains and updates the <see cref="DomainMap"/> with the property name and its domain details.
		/// Only the directly applicable properties are extracted and updated in the map
		/// </summary>
		/// <param name="typeName">Name of the type on which the domain graph property list is retrived</param>
		/// <param name="propList">List o direct graph properties that are defined for the type</param>
		internal void ExtractAndUpdateDomain(string typeName, List<quaraRel.IGraphProperty> propList)
		{
			// An empty or null list leaves the existing entries for the type untouched and adds no
			// type entry.
			if (string.IsNullOrEmpty(typeName) || propList == null || propList.Count == 0)
			{
				return;
			}
			lock (_lockObject)
			{
				// Add an entry for the type if it is not in the map yet
				if (!DomainMap.TryGetValue(typeName, out var typeEntry))
				{
					typeEntry = new Dictionary<string, DomainDataHolder>();
					DomainMap[typeName] = typeEntry; ;
				}

				// Now update the domain information for each of the property
				foreach (var property in propList)
				{
					quaraRel.IDomain domain = property.Domain;
					if (domain != null)
					{
						// An existing holder is reused rather than replaced, so dictionaries
						// already handed out by GetDomainInformation see the new domain details.
						if (!typeEntry.TryGetValue(property.Name, out var domainDataForProperty))
						{
							domainDataForProperty = new DomainDataHolder();
							typeEntry[property.Name] = domainDataForProperty;
						}
						// Initialize the properties in the domain data for the specific type based on the domain details
						domainDataForProperty.InitializeDomain(domain);
					}
					else
					{
						// Properties now without a domain are dropped. Properties absent from
						// propList keep whatever entry they had.
						if (typeEntry.ContainsKey(property.Name))
						{
							typeEntry.Remove(property.Name);
						}
					}
				}
			} // lock ends here
		}

		/// <summary>
		/// For a given graph type, returns the dictionary of domain information
		/// </summary>
		/// <param name="type">The graph type for which the domains are to be returned</param>
		/// <returns></returns>
		internal Dictionary<string, DomainDataHolder> GetDomainInformation(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return new Dictionary<string, DomainDataHolder>();
			}
			lock (_lockObject)
			{
				// This is the live instance that ExtractAndUpdateDomain later changes under the
				// lock. Callers read it without the lock.
				if (DomainMap.TryGetValue(type, out var domainDict))
				{
					// We can return the same reference, because we are returning the reference to the host within the plugin only
					// The plugin is then going to access this domain dictionary only and never store a reference to it for later refreshes.
					// Everytime the host retrieves the domain, we are going to pass the same reference from this map
					return domainDict;
				}
			}
			// A fresh empty dictionary is returned on each miss, and it is never stored in the
			// map.
			return new Dictionary<string, DomainDataHolder>();
		}

		internal void Clear()
		{
			lock (_lockObject)
			{
				// Dictionaries handed out before this call keep their contents, because only the
				// outer map is emptied.
				DomainMap.Clear();
			}
		}
	}
}
