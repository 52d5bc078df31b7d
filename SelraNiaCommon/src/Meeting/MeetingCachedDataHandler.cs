/*
 * Reads and writes meeting metadata stored as cached data inside a Word document, handled through
 * VSTO's ServerDocument. Each public entry point opens a ServerDocument from bytes or a path
 * through GetServerDocument. It then calls LoadMetaData, SaveMetaData or ClearMetaData, and saves
 * the ServerDocument before its Document bytes are taken. In the current layout the metadata is
 * one cached item in the first host item, whose Xml is unwrapped as a string twice before the
 * MeetingMetaData XML is reached. An older layout of separate items is still read and is then
 * cleared. The string and MeetingMetaData serializers are created once and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Properties;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace SelraNia.Common.Meeting
{
    public class MeetingCachedDataHandler : IMeetingDataHandler
    {
        #region MemberVariables

        /// <summary>
        /// The single shared handler, built by the static constructor and exposed through Instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly MeetingCachedDataHandler s_instance;

        private static readonly XmlSerializer s_stringSerializer;
        private static readonly XmlSerializer s_meetingMetaDataSerializer;

        #endregion Member Variables
        #region Class methods

        /// <summary>
        /// Runs once before the type is first used, so s_instance and both serializers are set
        /// before any method reads them.
        /// </summary>
        static MeetingCachedDataHandler()
        {
            s_instance = new MeetingCachedDataHandler();
            s_stringSerializer = SerializerFactory.CreateSerializer( typeof( string ) );
            s_meetingMetaDataSerializer =SerializerFactory.CreateSerializer( typeof( MeetingMetaData ) );
        }
        #endregion Class methods

        public static MeetingCachedDataHandler Instance
        {
            [DebuggerNonUserCode]
            get { return s_instance; }
        }

        /// <summary>
        /// Loads all meeting data from the specified path.
        /// </summary>
        /// <param name="path">The path that contains all relevant data.</param>
        /// <returns>A MeetingData objects that contains all information needed to build the meeting.</returns>
        public MeetingData Load( string path )
        {
            // The file is opened with FileShare.ReadWrite, so it can be read while another process
            // holds it open for writing. Only a SecurityException is translated; other I/O errors
            // such as a missing file pass through unchanged.
            byte[] DataFile;
            try
            {
                using ( FileStream fileStream = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
                {
                    DataFile = new byte[fileStream.Length];
                    fileStream.Read( DataFile, 0, (int)fileStream.Length );
                }
            }
            catch ( System.Security.SecurityException secEx )
            {
                throw new InvalidOperationException( "Could not access the path " + path, secEx );
            }
            return Load( DataFile );
        }

        public MeetingData Load( byte[] dataFile )
        {
            MeetingData meetingData = new MeetingData();
            using ( ServerDocument serverDocument = GetServerDocument( dataFile ) )
            {
                meetingData.MeetingMetaData = LoadMetaData( serverDocument );
                // Saving before reading Document makes MeetingFile include any edits made by
                // LoadMetaData, such as the clearing of old-layout items. For current-layout
                // documents the metadata item stays inside MeetingFile.
                serverDocument.Save();
                meetingData.MeetingFile = serverDocument.Document;
            }
            return meetingData;
        }

        public MeetingMetaData LoadMetaData( string path )
        {
            MeetingMetaData meetingMetaData;
            // Opened from a copy of the file's bytes; if the old layout is found, the clearing save
            // inside LoadMetaData goes to that copy and the file is left as it is.
            using ( ServerDocument serverDocument = GetServerDocument( File.ReadAllBytes( path ) ) )
            {
                meetingMetaData = LoadMetaData( serverDocument );
            }
            return meetingMetaData;
        }

        private static MeetingMetaData LoadMetaData( ServerDocument serverDocument )
        {
            // Both the null check and the host-item check throw before anything is read, so an
            // empty document never reaches the old-layout path.
            if ( serverDocument == null )
            {
                throw new ArgumentNullException( "serverDocument" );
            }

                if ( serverDocument.CachedData.HostItems.Count == 0 )
                {
                    throw new InvalidOperationException( "The document does not contain any cached data." );
                }

            MeetingMetaData meetingMetaData;
            // Only the first host item is read, which matches the host item SaveMetaData writes
            // to.
            CachedDataItemCollection cachedData = serverDocument.CachedData.HostItems[0].CachedData;
            if ( cachedData.Contains( Settings.Default.MeetingMetaDataMemberName ) )
            {
                string serializedXML;
                using ( StringReader stringReader = new StringReader( cachedData[Settings.Default.MeetingMetaDataMemberName].Xml ) )
                {
                    XmlSerializer stringSerializer = SerializerFactory.CreateSerializer( typeof( string ) );
                    // This strips the outer string layer. DeserializeMeetingMetaData strips a
                    // second string layer before the MeetingMetaData XML, matching what
                    // SaveMetaData stores.
                    serializedXML = (string)stringSerializer.Deserialize( stringReader );
                }
                meetingMetaData = DeserializeMeetingMetaData( serializedXML );
            }
            else
            {
                // old structure is still supported for transitional phase
                meetingMetaData = LoadOldMetaData( serverDocument );
                // Clearing runs after the old items have been read, because ClearData removes
                // every cached item. The cleared state reaches a file only when the caller writes
                // the resulting Document bytes out.
                ClearMetaData( serverDocument );
            }
            return meetingMetaData;
        }

        private static MeetingMetaData LoadOldMetaData( ServerDocument serverDocument )
        {
            if ( serverDocument == null )
            {
                throw new ArgumentNullException( "serverDocument" );
            }
            if ( serverDocument.CachedData.HostItems.Count == 0 )
            {
                throw new InvalidOperationException( "The document does not contain any cached data." );
            }

            // Each old value sits in its own named cached item and is read only when present. A
            // missing item leaves the MeetingMetaData default: false, 0, null, or the empty Docs
            // list.
            MeetingMetaData meetingMetaData = new MeetingMetaData();
            // Holds reference strings against DocIDs. It is filled either from two separately
            // stored lists or from one serialized dictionary, and the list pair wins when both
            // forms exist.
            BidirectionalDictionary<string, long> bidirectionalDictionary = new BidirectionalDictionary<string, long>();
            CachedDataItemCollection cachedData = serverDocument.CachedData.HostItems[0].CachedData;
            XmlSerializer stringSerializer = SerializerFactory.CreateSerializer( typeof( string ) );
            XmlSerializer boolSerializer = SerializerFactory.CreateSerializer( typeof( bool ) );
            XmlSerializer longSerializer = SerializerFactory.CreateSerializer( typeof( long ) );

            if ( cachedData.Contains( Settings.Default.DocIdToGuidDictionary_GuidsMemberName ) &&
                 cachedData.Contains( Settings.Default.DocIdToGuidDictionary_DocIDsMemberName ) )
            {
                string guids = cachedData[Settings.Default.DocIdToGuidDictionary_GuidsMemberName].Xml;
                string listOfIDs = cachedData[Settings.Default.DocIdToGuidDictionary_DocIDsMemberName].Xml;
                bidirectionalDictionary.Keys = (List<string>)SerializerFactory.CreateSerializer( typeof( List<string> ) ).Deserialize( new StringReader( guids ) );
                bidirectionalDictionary.Values = (List<long>)SerializerFactory.CreateSerializer( typeof( List<long> ) ).Deserialize( new StringReader( listOfIDs ) );
            }
            else if ( cachedData.Contains( Settings.Default.DocIdToGuidDictionaryMemberName ) )
            {
                string bidirectionalDictionaryString = cachedData[Settings.Default.DocIdToGuidDictionaryMemberName].Xml;
                bidirectionalDictionary = (BidirectionalDictionary<string, long>)SerializerFactory.CreateSerializer( typeof( BidirectionalDictionary<string, long> ) ).Deserialize( new StringReader( bidirectionalDictionaryString ) );
            }
            if ( cachedData.Contains( Settings.Default.BaseDotFileNameMemberName ) )
            {
                string xml = cachedData[Settings.Default.BaseDotFileNameMemberName].Xml;
                meetingMetaData.BaseDotFileName = (string)stringSerializer.Deserialize( new StringReader( xml ) );
            }
            if ( cachedData.Contains( Settings.Default.DocsMemberName ) )
            {
                string xml = cachedData[Settings.Default.DocsMemberName].Xml;
                // DocsMemberName takes precedence over DocsOldMemberName; both hold a serialized
                // List<CDocDataSet>.
                meetingMetaData.Docs = (List<CDocDataSet>)SerializerFactory.CreateSerializer( typeof( List<CDocDataSet> ) ).Deserialize( new StringReader( xml ) );
            }
            else if ( cachedData.Contains( Settings.Default.DocsOldMemberName ) )
            {
                string xml = cachedData[Settings.Default.DocsOldMemberName].Xml;
                meetingMetaData.Docs = (List<CDocDataSet>)SerializerFactory.CreateSerializer( typeof( List<CDocDataSet> ) ).Deserialize( new StringReader( xml ) );
            }

            foreach ( CDocDataSet cDataSet in meetingMetaData.Docs )
            {
                // Each dataset's first Docs row gets its Reference back by looking up its DocID in
                // the dictionary.
                cDataSet.Docs[0].Reference = bidirectionalDictionary[cDataSet.Docs[0].DocID];
            }

            if ( cachedData.Contains( Settings.Default.DocumentSavedByUserMemberName ) )
            {
                string xml = cachedData[Settings.Default.DocumentSavedByUserMemberName].Xml;
                meetingMetaData.DocumentSavedByUser = (bool)boolSerializer.Deserialize( new StringReader( xml ) );
            }
            if ( cachedData.Contains( Settings.Default.IsStatusReportMemberName ) )
            {
                string treeProviderIsAscending = cachedData[Settings.Default.IsStatusReportMemberName].Xml;
                meetingMetaData.IsStatusReport = (bool)boolSerializer.Deserialize( new StringReader( treeProviderIsAscending ) );
            }
            if ( cachedData.Contains( Settings.Default.MeetingDocIDMemberName ) )
            {
                string xml = cachedData[Settings.Default.MeetingDocIDMemberName].Xml;
                meetingMetaData.MeetingDocID = (long)longSerializer.Deserialize( new StringReader( xml ) );
            }
            if ( cachedData.Contains( Settings.Default.PresetTemplateIDMemberName ) )
            {
                string xml = cachedData[Settings.Default.PresetTemplateIDMemberName].Xml;
                meetingMetaData.PresetTemplateID = (long)longSerializer.Deserialize( new StringReader( xml ) );
            }
            if ( cachedData.Contains( Settings.Default.UserIDMemberName ) )
            {
                string xml = cachedData[Settings.Default.UserIDMemberName].Xml;
                meetingMetaData.UserID = (long)longSerializer.Deserialize( new StringReader( xml ) );
            }
            return meetingMetaData;
        }

        /// <summary>
        /// Saves all data to the dataFile.
        /// Note, no previous data IN the file will be preserved! Build the Meeting data first from data in the file!
        /// DataFile may be null and is replaced by a document containing the cached data.
        /// </summary>
        /// <param name="meetingData">The meeting data that should be saved, cannot be null.</param>
        public byte[] Save( MeetingData meetingData )
        {
            // The rewritten bytes are returned, but meetingData.MeetingFile itself still refers to
            // the old array.
            byte[] dataFile = meetingData.MeetingFile;
            Save( ref dataFile, meetingData );
            return dataFile;
        }

        public void Save( string path, MeetingData meetingData )
        {
            if ( meetingData == null )
            {
                throw new ArgumentNullException( "meetingData" );
            }
            // MeetingFile is the base document, so it must be non-null; GetServerDocument throws
            // ArgumentNullException otherwise.
            using ( ServerDocument serverDocument = GetServerDocument( meetingData.MeetingFile ) )
            {
                SaveMetaData( serverDocument, meetingData.MeetingMetaData );
                serverDocument.Save();
                // FileMode.CreateNew throws an IOException if the path already exists, so this
                // overload writes only new files.
                using ( FileStream fileStream = new FileStream( path, FileMode.CreateNew ) )
                {
                    fileStream.Write( serverDocument.Document, 0, serverDocument.Document.Length );
                }
            }

        }

        public void Save( ref byte[] dataFile, MeetingData meetingData )
        {
            if ( meetingData == null )
            {
                throw new ArgumentNullException( "meetingData" );
            }
            using ( ServerDocument serverDocument = GetServerDocument( dataFile ) )
            {
                SaveMetaData( serverDocument, meetingData.MeetingMetaData );
                serverDocument.Save();
                // dataFile is replaced only after SaveMetaData and Save succeed. On an exception
                // the caller's array is left as it was.
                dataFile = serverDocument.Document;
            }
        }

        public void  SaveMetaData( string path, MeetingMetaData meetingMetaData )
        {
            // Unlike the byte-based overloads, this one edits the file at path in place, opened
            // for reading and writing.
            using ( ServerDocument serverDocument = GetServerDocument( path, FileAccess.ReadWrite ) )
            {
                SaveMetaData( serverDocument, meetingMetaData );
                serverDocument.Save();
            };
        }

        private static void SaveMetaData( ServerDocument serverDocument, MeetingMetaData metaData )
        {
            if ( serverDocument == null )
            {
                throw new ArgumentNullException( "serverDocument" );
            }
            if ( metaData == null )
            {
                throw new ArgumentNullException( "metaData" );
            }


            // The cached item is declared with string's type name because the stored value is the
            // string returned by SerializeMeetingMetaData.
            string qualifiedName = ( typeof( string ) ).AssemblyQualifiedName;

                if ( serverDocument.CachedData.HostItems.Count == 0 )
                {
                    // A document without host items gets one named "MeetingMetaData". Otherwise
                    // the first existing host item is used, whatever its name, matching the
                    // reader.
                    serverDocument.CachedData.HostItems.Add( "MeetingMetaData" );
                }
            CachedDataItemCollection cachedData = serverDocument.CachedData.HostItems[0].CachedData;
            if ( !cachedData.Contains( Settings.Default.MeetingMetaDataMemberName ) )
            {
                cachedData.Add( Settings.Default.MeetingMetaDataMemberName, qualifiedName );
            }
            // Overwrites the item's previous value and leaves any other cached items in the host
            // item alone.
            cachedData[Settings.Default.MeetingMetaDataMemberName].SerializeDataInstance( SerializeMeetingMetaData( metaData ) );
        }

        public void Clear( string path )
        {
            byte[] dataFile;
            try
            {
                using ( FileStream fileStream = new FileStream( path, FileMode.Open ) )
                {
                    // The whole file is read into memory. Clear(ref) then rewrites the bytes, and
                    // File.WriteAllBytes replaces the file's contents.
                    dataFile = ReadWholeStream( fileStream );
                }
            }
            catch ( System.Security.SecurityException secEx )
            {
                throw new InvalidOperationException( "Could not access the path " + path, secEx );
            }
            Clear( ref dataFile );
            File.WriteAllBytes( path, dataFile );
        }

        public void Clear( ref byte[] dataFile )
        {
            using ( ServerDocument serverDocument = GetServerDocument( dataFile ) )
            {
                ClearMetaData( serverDocument );
                dataFile = serverDocument.Document;
            };
        }

        private static void ClearMetaData( ServerDocument serverDocument )
        {
            // Removes all cached data of the document, not only the metadata item, then saves so
            // that Document includes the change.
            serverDocument.CachedData.ClearData();
            serverDocument.Save();
        }

        private static ServerDocument GetServerDocument( string path, FileAccess access )
        {
            try
            {
                // Any failure while opening, including a missing file, is rethrown as a plain
                // Exception with the cause as its InnerException.
                return new ServerDocument( path, false, access );
            }
            catch ( Exception ex )
            {
                throw new Exception( "Failed to open server document", ex );
            }
        }

        private static ServerDocument GetServerDocument( byte[] document )
        {
            if ( document == null )
            {
                throw new ArgumentNullException( "document" );
            }
            try
            {
                // The ".Doc" argument tells ServerDocument which file format the bytes are in.
                return new ServerDocument( document, ".Doc" );
            }
            catch ( Exception ex )
            {
                throw new Exception( "Failed to open server document", ex );
            }
        }

        /// <summary>
        /// Reads a stream to its end without needing its length. It starts with a 32 KiB buffer;
        /// when the buffer fills exactly, it reads one more byte to tell a full buffer from further
        /// data, and then doubles the buffer. For example, 40000 bytes fill 32768 slots, ReadByte
        /// returns byte 32769, the buffer grows to 65536 and the rest is read, and the first 40000
        /// bytes are copied out. A stream of exactly 32768 bytes returns the buffer itself, and an
        /// empty stream returns an empty array.
        /// </summary>
        public static byte[] ReadWholeStream( Stream stream )
        {
            int initialSize = 32 * 1024;
            byte[] data = new byte[initialSize];
            int bytesRead = 0;
            int chunk;

            // Read may return fewer bytes than requested, so the loop continues until it returns
            // 0.
            while ( ( chunk = stream.Read( data, bytesRead, data.Length - bytesRead ) ) > 0 )
            {
                bytesRead += chunk;

                // Fill entire buffer, check for EoS
                if ( bytesRead == data.Length )
                {
                    int nextByte = stream.ReadByte();
                    if ( nextByte == -1 )
                    {
                        return data;
                    }

                    byte[] newData = new byte[data.Length * 2];
                    Array.Copy( data, newData, data.Length );
                    // The probe byte is stored right after the copied data, so no input is lost by
                    // the look-ahead.
                    newData[bytesRead] = (byte)nextByte;
                    data = newData;
                    ++bytesRead;
                }
            }
            byte[] returnData = new byte[bytesRead];
            Array.Copy( data, returnData, bytesRead );
            return returnData;
        }

        /// <summary>
        /// Serializes the metadata to XML, then serializes that XML text again as a string.
        /// DeserializeMeetingMetaData undoes the two steps in reverse order.
        /// </summary>
        public static string SerializeMeetingMetaData( MeetingMetaData metaData )
        {
            StringWriter directWriter = new StringWriter();
            s_meetingMetaDataSerializer.Serialize( directWriter, metaData );
            StringWriter stringWriter = new StringWriter();
            s_stringSerializer.Serialize( stringWriter, directWriter.ToString() );
            string serializedMetaData = stringWriter.ToString();
            directWriter.Dispose();
            stringWriter.Dispose();
            return serializedMetaData;
        }

        /// <summary>
        /// Expects the wrapped form produced by SerializeMeetingMetaData; bare MeetingMetaData XML
        /// fails the first string deserialization.
        /// </summary>
        public static MeetingMetaData DeserializeMeetingMetaData( string metaDataString )
        {
            string nestedString;
            using ( StringReader stringReader = new StringReader( metaDataString ) )
            {
                nestedString = (string)s_stringSerializer.Deserialize( stringReader );
            }
            MeetingMetaData meetingMetaData;
            using ( StringReader stringReader = new StringReader( nestedString ) )
            {
                meetingMetaData = (MeetingMetaData)s_meetingMetaDataSerializer.Deserialize( stringReader );
            }
            return meetingMetaData;
        }
    }
}
