/*
 * Implements ISerialize with FastJson text, applying Utility's reversible transforms when secure
 * is true. The byte methods build on the string ones: SerializeToBytes makes plain JSON and
 * encodes it as UTF-8, and the byte Deserialize decodes UTF-8 before calling the string overload.
 */
using System.Text;

using UnityEngine;

namespace LANTAVAN.Serializer
{
    public class FastJsonWrapper : ISerialize
    {
        public FastJsonWrapper() { }


        public string SerializeToString( object obj, bool secure = false )
        {
            string jsonString = FastJson.Serialize( obj );

            return ( secure == true ) ? Utility.ObfuscateString( jsonString, true ) : jsonString;
        }


        public byte[] SerializeToBytes( object obj, bool secure )
        {
            // False is passed so the string shift is skipped. Secure bytes get the byte transform
            // instead, so they are not the UTF-8 form of a secure string.
            string jsonString = SerializeToString( obj, false );

            return ( secure == true ) ? Utility.ObfuscateBytes( StringToBytes( jsonString ), true ) : StringToBytes( jsonString );
        }


        public T Deserialize< T >( string str, bool secure = false )
        {
            return ( secure == true ) ? FastJson.Deserialize< T >( Utility.ObfuscateString( str, false ) ) : FastJson.Deserialize< T >( str );
        }


        public T Deserialize< T >( byte[] bytes, bool secure = false )
        {
            // The byte transform is undone before UTF-8 decoding, and false below stops the string
            // shift from being undone too.
            string convertedString = ( secure == true ) ? BytesToString( Utility.ObfuscateBytes( bytes, false ) ) : BytesToString( bytes );

            return Deserialize< T >( convertedString, false );
        }

        ////////////////////////////////////////////////////////////////////////////// Private Methods //////////////////////////////////////////////////////////////////////////////

        private byte[] StringToBytes( string input )
        {
            return Encoding.UTF8.GetBytes( input );
        }


        private string BytesToString( byte[] bytes )
        {
            return Encoding.UTF8.GetString( bytes );
        }
    }
}
