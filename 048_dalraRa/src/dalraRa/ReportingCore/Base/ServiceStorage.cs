/*
 * Keeps per-session report inputs in two stores, binary data chunks and named template files, both
 * keyed by the GUID string that GreateSession creates and returns. Callers create a session, add
 * chunks and files under its key, read them back, then close it. Clean empties both stores at
 * once.
 */
using System;
using HTMLext.Base;

namespace dalraRa.ReportingCore.Base
{
    public class ServiceStorage
    {
        private readonly FileSet TemplatesSet = new FileSet();            
        private readonly ChunksBase<ChunksZIP> DataAll = new ChunksBase<ChunksZIP>();            
        
        public string GreateSession()
        {
            string s = Guid.NewGuid().ToString();
            DataAll.CreateSession(s);
            TemplatesSet.CreateSession(s);
            return s;
        }

        public void AddDataChunk(string key, byte[] data)
        {
            DataAll.AddDataChunk(key, data);
        }

        public void AddFile(string key, string name, byte[] content)
        {
            TemplatesSet.AddFile(key, name, content);
        }

        public byte[] GetData(string key)
        {
            return DataAll.GetData(key);
        }

        public DictionaryFileByte GetFiles(string key)
        {
            return TemplatesSet.GetFiles(key);
        }
        
        /// <summary>
        /// Ends the session only in the chunk store; the template store is asked for its message
        /// for the key, and that message is returned.
        /// </summary>
        public string CloseSession(string key)
        {
            DataAll.CloseSession(key);
            return TemplatesSet.GetMessage(key);
        }

        public void Clean()
        {
            DataAll.Clean();
            TemplatesSet.Clean();
        }
    }
}
