/*
 * Implements IFile with System.IO calls in one directory: customPath plus "/" when customPath is
 * non-empty, otherwise Application.persistentDataPath plus "/". Every method builds that prefix
 * the same way and appends fileName, so a file written with a given customPath is found by the
 * reads and CheckFileExists with the same customPath.
 */
using System.IO;

using UnityEngine;

namespace LANTAVAN.Serializer
{
    public class SystemIoWrapper : IFile
    {
        /// <summary>
        /// The field is static, so every instance shares one cached prefix once any instance has
        /// computed it.
        /// </summary>
        private static string _saveLocationPrefix;


        public SystemIoWrapper() { }
        
        
        public void WriteToDisk( byte[] bytes, string fileName, string customPath = "" )
        {
            // A null customPath throws NullReferenceException at .Length; pass an empty string to
            // use the default location.
            string savePath = ( customPath.Length > 0 ) ? customPath + "/" : GetSaveLocationPrefix();

            File.WriteAllBytes( savePath + fileName, bytes );
        }


        public void WriteToDisk( string str, string fileName, string customPath = "" )
        {
            string savePath = ( customPath.Length > 0 ) ? customPath + "/" : GetSaveLocationPrefix();

            File.WriteAllText( savePath + fileName, str );
        }


        public T ReadFromDisk< T >( string fileName, string customPath = "" ) where T : class
        {
            if ( typeof( T ) == typeof( string ) )
            {
                return ReadStringFromDisk( fileName, customPath ) as T;
            }

            // Any T other than string reads bytes, and the as-cast then yields null unless T is
            // byte[].
            return ReadBytesFromDisk( fileName, customPath ) as T;
        }


        private string ReadStringFromDisk( string fileName, string customPath = "" )
        {
            string savePath = ( customPath.Length > 0 ) ? customPath + "/" : GetSaveLocationPrefix();

            return File.ReadAllText( savePath + fileName );
        }


        private byte[] ReadBytesFromDisk( string fileName, string customPath = "" )
        {
            string savePath = ( customPath.Length > 0 ) ? customPath + "/" : GetSaveLocationPrefix();

            return File.ReadAllBytes( savePath + fileName );
        }


        public string GetSaveLocationPrefix()
        {
            // Filled on the first call and reused afterwards. The trailing slash lets callers
            // append fileName directly.
            if ( string.IsNullOrEmpty( _saveLocationPrefix ) )
            {
                _saveLocationPrefix = Application.persistentDataPath + "/";
            }

            return _saveLocationPrefix;
        }


        public bool CheckFileExists( string fileName, string customPath = "" )
        {
            string savePath = ( customPath.Length > 0 ) ? customPath + "/" : GetSaveLocationPrefix();

            return File.Exists( savePath + fileName );
        }
    }
}
