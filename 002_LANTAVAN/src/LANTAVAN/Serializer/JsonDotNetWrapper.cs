/*
 * Follows the same flow as the FastJson wrapper but uses Newtonsoft.Json's JsonConvert. Secure
 * strings get the per-character shift, secure bytes get the byte transform over plain UTF-8 JSON,
 * and reading undoes the transform before parsing.
 */
using System.Text;
using UnityEngine;

namespace LANTAVAN.Serializer
{
	public class JsonDotNetWrapper : ISerialize
	{
		public JsonDotNetWrapper()
		{
        }


		public string SerializeToString( object obj, bool secure = false )
		{
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject( obj );

            return ( secure == true ) ? Utility.ObfuscateString( jsonString, true ) : jsonString;
        }
      

        public byte[] SerializeToBytes( object obj, bool secure = false )
        {
            // Plain JSON is requested because the byte transform below replaces the string shift
            // rather than stacking on it.
            string jsonString = SerializeToString( obj, false );

            return ( secure == true ) ? Utility.ObfuscateBytes( StringToBytes( jsonString ), true ) : StringToBytes( jsonString );
        }


        public T Deserialize< T >( string str, bool secure = false )
        {
            return ( secure == true ) ? Newtonsoft.Json.JsonConvert.DeserializeObject< T >( Utility.ObfuscateString( str, false ) ) : Newtonsoft.Json.JsonConvert.DeserializeObject< T >( str );
        }


        public T Deserialize< T >( byte[] bytes, bool secure = false )
        {
            // The bytes are restored before UTF-8 decoding, and false is passed on because this
            // text never had the string shift applied.
            string convertedString = ( secure == true ) ? BytesToString( Utility.ObfuscateBytes( bytes, false ) ) : BytesToString( bytes );

            return Deserialize< T >( convertedString, false );
        }

        ////////////////////////////////////////////////////////////////////////////// Private Methods //////////////////////////////////////////////////////////////////////////////

        private byte[] StringToBytes( string str )
        {
            return Encoding.UTF8.GetBytes( str );
        }


        private string BytesToString( byte[] bytes )
        {
            return Encoding.UTF8.GetString( bytes );
        }
    }
}
