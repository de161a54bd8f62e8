using System.Collections.Generic;

namespace LANTAVAN.Serializer {
    public static class FileIO {

        private static ISerialize _serializerInterface;
        private static IFile _fileInterface;

        private static ISerialize SerializerInterface {
            get { return _serializerInterface ?? (_serializerInterface = new FastPackWrapper()); }
        }

        private static IFile FileInterface {
            get { return _fileInterface ?? (_fileInterface = new SystemIoWrapper()); }
        }

        /// <summary>
        /// Converts an object into a string for file io
        /// </summary>
        /// <param name="obj"> the object to convert </param>
        /// <param name="secure"> whether to encrypt the process or not </param>
        /// <returns> the string generated for the file io </returns>
        public static string SerializeToString(object obj, bool secure = false) {
            return SerializerInterface.SerializeToString(obj, secure);
        }

        /// <summary>
        /// Converts an object into a byte array for file io
        /// </summary>
        /// <param name="obj"> the object to convert </param>
        /// <param name="secure"> whether to encrypt the process or not </param>
        /// <returns> the data generated for the file io </returns>
        public static byte[] SerializeToBytes(object obj, bool secure = false) {
            return SerializerInterface.SerializeToBytes(obj, secure);
        }

        // List<object> to List<string>
        /// <summary>
        /// Converts a list of objects into a list of strings for file io
        /// </summary>
        /// <param name="objs"> the list to convert </param>
        /// <param name="secure"> whether to encrypt the process </param>
        /// <returns> the list containing the data generated for from the objects for file io </returns>
        public static List<string> SerializeListToString<T>(List<T> objs, bool secure = false) {
            List<string> toStoreStrings = new List<string>();
            for(int i = 0; i < objs.Count; i++) {
                toStoreStrings.Add(SerializeToString(objs[i], secure));
            }

            return toStoreStrings;
        }

        // List<object> to List<Byte[]>
        /// <summary>
        /// Converts a list of objects into a list of byte arrays for file io
        /// </summary>
        /// <param name="objs"> the list to convert </param>
        /// <param name="secure"> whether to encrypt the process </param>
        /// <returns> the list containing the data generated from the objects for file io </returns>
        public static List<byte[]> SerializeListToBytes<T>(List<T> objs, bool secure) {
            List<byte[]> encodedBytes = new List<byte[]>();
            for(int i = 0; i < objs.Count; i++) {
                encodedBytes.Add(SerializeToBytes(objs[i], secure));
            }

            return encodedBytes;
        }

        // String to Obj
        /// <summary>
        /// Converts a string into an object from file io
        /// </summary>
        /// <param name="file"> the string to convert </param>
        /// <param name="secure"> whether to decrypt the process </param>
        /// <returns> the object generated from the given string </returns>
        public static T Deserialize<T>(string file, bool secure = false) {
            return SerializerInterface.Deserialize<T>(file, secure);
        }

        // Byte[] to Obj
        /// <summary>
        /// Converts a byte array into an object from file io
        /// </summary>
        /// <param name="bytes"> the data to convert </param>
        /// <param name="secure"> whether to decrypt the process </param>
        /// <returns> the object generated from the given data </returns>
        public static T Deserialize<T>(byte[] bytes, bool secure = false) {
            return SerializerInterface.Deserialize<T>(bytes, secure);
        }

        // List<string> to List<obj>
        /// <summary>
        /// Converts a list of strings into a list of objects from file io
        /// </summary>
        /// <param name="files"> the list of strings to convert </param>
        /// <param name="secure"> whether to decrypt the process </param>
        /// <returns> the list containing the objects generated for the given strings </returns>
        public static List<T> DeserializeList<T>(List<string> files, bool secure = false) {
            List<T> objs = new List<T>();

            for(int i = 0; i < files.Count; i++) {
                objs.Add(Deserialize<T>(files[i], secure));
            }

            return objs;
        }

        // List<Byte[]> to List<obj>
        /// <summary>
        /// Converts a list of byte arrays into a list of objects from file io
        /// </summary>
        /// <param name="bytes"> the list of data to convert </param>
        /// <param name="secure"> whether to decrypt the process </param>
        /// <returns> the list containing the objects generated for the given data </returns>
        public static List<T> DeserializeList<T>(List<byte[]> bytes, bool secure) {
            List<T> objs = new List<T>();

            for(int i = 0; i < bytes.Count; i++) {
                objs.Add(Deserialize<T>(bytes[i], secure));
            }

            return objs;
        }

        // String to File
        /// <summary>
        /// Writes a string to a file on disk
        /// </summary>
        /// <param name="file"> the string to store </param>
        /// <param name="fileName"> the name of the file </param>
        /// <param name="customPath"> the sub directories the file should be stored in </param>
        public static void WriteToDisk(string file, string fileName, string customPath = "") {
            FileInterface.WriteToDisk(file, fileName, customPath);
        }

        // Byte[] to File
        /// <summary>
        /// Writes a byte array to disk
        /// </summary>
        /// <param name="file"> the byte array to store </param>
        /// <param name="fileName"> the name of the file </param>
        /// <param name="customPath"> the sub directories the file should be stored in </param>
        public static void WriteToDisk(byte[] file, string fileName, string customPath = "") {
            FileInterface.WriteToDisk(file, fileName, customPath);
        }

        // File to String
        /// <summary>
        /// reads a string from disk
        /// </summary>
        /// <param name="fileName"> the name of the file </param>
        /// <param name="customPath"> the path of the file from the data directory </param>
        /// <returns> the string stored in the file </returns>
        public static T ReadFromDisk<T>(string fileName, string customPath = "") where T : class {
            return FileInterface.ReadFromDisk<T>(fileName, customPath);
        }

        /// <summary>
        /// Gets the save location prefix.  This is the path to the folder where files are saved on disk.
        /// </summary>
        /// <returns>The save location prefix.</returns>
        public static string GetSaveLocationPrefix()
        {
            return FileInterface.GetSaveLocationPrefix();
        }

        public static bool FileExists(string fileName, string customPath = "") {
            return FileInterface.CheckFileExists(fileName, customPath);
        }
    }
}
