/*
 * Implements IFile on Unity's PlayerPrefs, using fileName as the key and ignoring customPath.
 * Strings are stored as they are and byte arrays as Base64 text. A read must therefore ask for the
 * same type that was written: asking for byte[] after a string write fails in Base64 decoding
 * unless the text happens to be valid Base64.
 */
using System;

using UnityEngine;

namespace LANTAVAN.Serializer
{
    public class PlayerPrefsWrapper : IFile
    {
        public PlayerPrefsWrapper() { }


        public void WriteToDisk( string file, string fileName, string customPath = "" )
        {
            PlayerPrefs.SetString( fileName, file );
        }


        public void WriteToDisk( byte[] file, string fileName, string customPath = "" )
        {
            // Bytes are kept as a Base64 string, and reading converts them back.
            PlayerPrefs.SetString( fileName, StringFromBytes( file ) );
        }


        public T ReadFromDisk< T >( string fileName, string customPath = "" ) where T : class
        {
            if( typeof( T ) == typeof( string ) )
            {
                return PlayerPrefs.GetString( fileName ) as T;
            }
            else if ( typeof( T ) == typeof( byte[] ) )
            {
                return ByteFromString( PlayerPrefs.GetString( fileName ) ) as T;
            }
            // Any T other than string or byte[] ends here, so callers get an exception rather than
            // a null.
            throw new Exception( "Invalid retrieval type, can only return byte[] or string" );
        }


        public string GetSaveLocationPrefix()
        {
            // Keys are not file paths, so no location prefix applies.
            return string.Empty;
        }


        public bool CheckFileExists( string fileName, string customPath = "" )
        {
            // Only checks that the key exists, whatever type was stored under it.
            return PlayerPrefs.HasKey( fileName );
        }

        ////////////////////////////////////////////////////////////////////////////// Private Methods //////////////////////////////////////////////////////////////////////////////

        private byte[] ByteFromString( string input )
        {
            return Convert.FromBase64String( input );
        }


        private string StringFromBytes( byte[] bytes )
        {
            return Convert.ToBase64String( bytes );
        }
    }
}
