using System;
using System.Reflection;
using System.IO;
using System.Xml;

namespace ArcGIS.Desktop.Internal.Metadata
{
	// This allows a transform to open up other XSL transforms that are imported or
	// included by the parent transform.
	class XmlResourceResolver : XmlUrlResolver
	{

		/// <summary>
		/// Override methods to intercept the call to a resource and
		/// ignore the base URL or a context
		/// </summary>
		/// <param name="absoluteUri">
		/// The Uri representing the resource to locate. If the Uri doesn't represent an
		/// embedded resource, then it is passed on to the parent XmlUrlResolver
		/// </param>
		/// <param name="role">Ignored for embedded resource</param>
		/// <param name="ofObjectToReturn">Ignored for embedded resource</param>
		/// <returns>Stream object or nullptr string reference</returns>
		public override Object GetEntity (Uri absoluteUri, 
			String role, Type ofObjectToReturn) 
		{
 			Stream foundResource = null;
			string origURI = absoluteUri.OriginalString;
			int end = origURI.LastIndexOf("/");
			int resPartStart = end+1;
			int resPartEnd = origURI.IndexOf('?');
			Console.WriteLine("Attempting to retrieve: {0}", absoluteUri);
			if (absoluteUri.Scheme=="res")
			{	 
				Assembly resAssembly = null;
				String resAssemblyName = origURI.Substring(resPartStart, resPartEnd-resPartStart);

   				try {
					if (String.Compare(Assembly.GetExecutingAssembly().GetName().Name, 	resAssemblyName, true) == 0)
					{
						resAssembly = Assembly.GetExecutingAssembly();
					}
					else
					{
						// Any other name is read from an .exe file of that name.
						resAssembly = Assembly.Load(AssemblyName.GetAssemblyName(resAssemblyName+".exe"));
					}

					// Query keeps its leading '?', so the example above names resource
					// "MyAsm.Styles.Base.xsl".
					String resName = resAssemblyName +"."+ absoluteUri.Query.Substring(absoluteUri.Query.IndexOf('?') + 1);

					foundResource = resAssembly.GetManifestResourceStream(resName);
				} 
				catch (Exception ex)
				{
					Console.Out.WriteLine(ex.Message);
				}

				// Null when loading fails or no resource matches; errors only go to the console.
				return foundResource;
			} 
			return base.GetEntity(absoluteUri, role, ofObjectToReturn);
		}
	}
}
