/*
 * Serializes through FastJson like the other wrappers, but its byte form wraps the JSON text in a
 * MessagePack string instead of raw UTF-8. Bytes go object, JSON, MessagePack, then the optional
 * byte transform, and the byte Deserialize walks that chain backwards. Bytes from this class can't
 * be read by the UTF-8 based wrappers, and theirs can't be read here.
 */
using System.IO;

using UnityEngine;

using MsgPack.Serialization;

namespace LANTAVAN.Serializer
{
    public class FastPackWrapper : ISerialize
    {
        public FastPackWrapper() { }


        public string SerializeToString( object obj, bool secure = false )
        {
            string jsonString = FastJson.Serialize( obj );

            return ( secure == true ) ? Utility.ObfuscateString( jsonString, true ) : jsonString;
        }


        public byte[] SerializeToBytes( object obj, bool secure )
        {
            string jsonString = FastJson.Serialize( obj );
            // The JSON is packed as a MessagePack string, so a MessagePack type and length header
            // comes before the UTF-8 characters.
            byte[] bytes = SerializeBytes< string >( jsonString );
  
            return ( secure == true ) ? Utility.ObfuscateBytes( bytes, true ) : bytes;
        }


        public T Deserialize< T >( string str, bool secure = false )
        {
            return ( secure == true ) ? FastJson.Deserialize< T >( Utility.ObfuscateString( str, false ) ) : FastJson.Deserialize< T >( str );
        }


        public T Deserialize< T >( byte[] bytes, bool secure = false )
        {
            byte[] convertedBytes = ( secure == true ) ? Utility.ObfuscateBytes( bytes, false ) : bytes;
            string jsonString = DeserializeBytes< string >( convertedBytes );

            return FastJson.Deserialize< T >( jsonString );
        }

        ////////////////////////////////////////////////////////////////////////////// Private Methods //////////////////////////////////////////////////////////////////////////////

        private byte[] SerializeBytes< T >( object obj )
        {
            MessagePackSerializer< T > serializer = MessagePackSerializer.Get< T >();
            MemoryStream stream = new MemoryStream();

            // The cast needs obj to really be a T. The only caller passes a string with T =
            // string.
            serializer.Pack( stream, ( T ) obj );

            return stream.ToArray();
        }


        private T DeserializeBytes< T >( byte[] bytes )
        {
            MessagePackSerializer< T > serializer = MessagePackSerializer.Get< T >();
            MemoryStream stream = new MemoryStream( bytes );

            return serializer.Unpack( stream );
        }
    }
}
