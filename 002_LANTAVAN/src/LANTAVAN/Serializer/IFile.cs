namespace LANTAVAN.Serializer
{
    /// <summary>
    /// Where FileIO keeps its files: written and read by name, optionally under customPath.
    /// </summary>
    public interface IFile
    {
        void WriteToDisk( string file, string fileName, string customPath = "" );

        void WriteToDisk( byte[] file, string fileName, string customPath = "" );

        T ReadFromDisk< T >( string fileName, string customPath = "" ) where T : class;

        string GetSaveLocationPrefix();

        bool CheckFileExists( string fileName, string customPath = "" );
    }
}
