/*
 * Keeps one object of type T in SecurePlayerPrefs as a UTF-8 XML string under a single key. The
 * constructor loads once and caches the result, and Get returns that cache. Save writes and
 * flushes the new value but leaves the cache unchanged, so reading back what was saved needs a
 * fresh manager.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SecPlayerPrefs
{
    public class SecureDataManager<T> where T:new()
    {
        private T stats;
        private string key;

        public SecureDataManager(string filename)
        {
            this.key = filename;
            this.stats = Load();
        }

        /// <summary>
        /// Returns the object cached at construction and never re-reads storage.
        /// </summary>
        public T Get()
        {
            return this.stats;
        }

        T Load()
        {
            // With no stored key, reference types get a new T() and value types their default. A
            // stored string that fails to parse throws out of the constructor.
            if (SecurePlayerPrefs.HasKey(key))
            {
                // Read the serialized data stored under the key
                string serializedData = SecurePlayerPrefs.GetString( key );
 
                // Deserialize the string back into an object
                return DeserializeObject( serializedData );
            }
            else
            {
                // otherwise return a new object
                return default(T) == null ? new T() : default(T);
            }
        }
 
        public void Save(T stats)
        {
            //serialize the object
            string serializedData = SerializeObject( stats );
 
            // save
           SecurePlayerPrefs.SetString(key, serializedData );
            SecurePlayerPrefs.Save();
        }
 
        string SerializeObject( T pObject  )
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xs = new XmlSerializer( typeof(T) );
            XmlTextWriter xmlTextWriter = new XmlTextWriter( memoryStream, Encoding.UTF8 );
            xs.Serialize( xmlTextWriter, pObject );
            return UTF8ByteArrayToString( memoryStream.ToArray() );
        }
 
        T DeserializeObject(string pXmlizedString)
        {
            XmlSerializer xs = new XmlSerializer( typeof(T) );
            MemoryStream memoryStream = new MemoryStream( StringToUTF8ByteArray( pXmlizedString ) );
            // Prohibiting DTDs and clearing the resolver makes a DOCTYPE in the stored text throw
            // instead of being processed.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            XmlReader xmlReader = XmlReader.Create( memoryStream, readerSettings );
            return (T)xs.Deserialize( xmlReader );
        }
 
        static string UTF8ByteArrayToString( byte[] characters )
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }
 
        static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes( pXmlString );
        }
    }
}
