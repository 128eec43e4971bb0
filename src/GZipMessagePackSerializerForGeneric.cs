/*
 * Serializes values with MessagePack's contractless resolver, so types need no attributes, and
 * compresses the bytes with GZip. Deserialize undoes both steps.
 */
using System.IO;
using System.IO.Compression;
using MessagePack;
using MessagePack.Resolvers;

public static class GZipMessagePackSerializerForGeneric<T>
{
    public static byte[] Serialize(T obj)
    {
        var output = new MemoryStream();
        using (var gzip = new GZipStream(output, CompressionMode.Compress))
        {
            MessagePackSerializer.Serialize(gzip, obj, ContractlessStandardResolver.Instance);
        }
        // The bytes are read after the using block, because disposing the GZipStream writes the
        // compressed tail. ToArray still works on the closed MemoryStream.
        return output.ToArray();
    }

    public static T Deserialize(byte[] bytes)
    {
        using (var gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
        {
            return MessagePackSerializer.Deserialize<T>(gzip, ContractlessStandardResolver.Instance);
        }
    }
}
