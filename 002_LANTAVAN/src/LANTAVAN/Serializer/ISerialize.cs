namespace LANTAVAN.Serializer
{
    /// <summary>
    /// Turns objects into text or bytes for FileIO and back; secure obfuscates the result.
    /// </summary>
    public interface ISerialize
    {
        string SerializeToString( object obj, bool secure = false );

        byte[] SerializeToBytes( object obj, bool secure );

        T Deserialize< T >( string str, bool secure = false );

        T Deserialize< T >( byte[] bytes, bool secure = false );
    }
}
