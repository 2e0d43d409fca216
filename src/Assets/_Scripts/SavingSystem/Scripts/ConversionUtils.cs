using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils
{
    /// <summary>
    /// Turns save data into bytes and back, with the BinaryFormatter the local saves use, for the Steam cloud files.
    /// </summary>
    public static class ConversionUtils
    {
        public static byte[] GetBytes(object data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, data);
                return stream.ToArray();
            }
        }

        public static object GetObject(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter { Binder = new WickedLocalSave.LegacySaveBinder() }.Deserialize(stream);
            }
        }
    }
}
