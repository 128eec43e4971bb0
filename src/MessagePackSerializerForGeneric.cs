using MessagePack;
using MessagePack.Resolvers;

/// <summary>
/// Serializes values of T with MessagePack's contractless resolver, so types need no attributes,
/// and applies no compression.
/// </summary>
public static class MessagePackSerializerForGeneric<T>
{
    public static byte[] Serialize(T obj)
    {
        return MessagePackSerializer.Serialize(obj, ContractlessStandardResolver.Instance);
    }

    public static T Deserialize(byte[] bytes)
    {
        return MessagePackSerializer.Deserialize<T>(bytes, ContractlessStandardResolver.Instance);
    }
}
