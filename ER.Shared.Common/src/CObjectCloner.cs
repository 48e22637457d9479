using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ER.Shared.Common
{
    /// <summary>
    /// Deep copy of a [Serializable] object graph, made by serializing it and reading it back.
    /// </summary>
    public static class CObjectCloner<T>
    {
        public static T Proceed(T source)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
