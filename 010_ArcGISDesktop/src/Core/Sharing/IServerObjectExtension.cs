namespace ArcGIS.Desktop.Core.Sharing
{
    using ArcGIS.Core.CIM;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Server Object Extension interface
    /// </summary>
    public interface IServerObjectExtension
    {
        string GetSOETypeName();

        string GetSOEDisplayName();

        string GetSOEServiceType();

        //SOE RESTProperties List<string, string> -> key,value
        List<Tuple<string, string>> GetSOEProps();

        /// <summary>
        /// Takes the key,value tuple list in the shape GetSOEProps returns.
        /// </summary>
        void SetSOEProps(List<Tuple<string, string>> props);

        //SOE Info List<string, string> -> key, value
        List<Tuple<string, string>> GetSOEInfos();

        /// <summary>
        /// Same key,value shape as GetSOEInfos returns.
        /// </summary>
        void SetSOEInfos(List<Tuple<string, string>> infos);

        //SOE Capabilities
        string GetSOEWebCapabilities();

        /// <summary>
        /// Capabilities pass as one string.
        /// </summary>
        void SetSOEWebCapabilities(string capabilities);
    }
}
