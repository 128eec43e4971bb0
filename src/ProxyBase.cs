/*
 * Builds outgoing command packets and hands them to the network client. Pack serializes the
 * command id, then each argument by its runtime type, using the compressing or the plain generic
 * serializer as compress says. It wraps those byte pieces as a MessagePack array of byte arrays.
 */
using System;
using MessagePack;

public class ProxyBase
{
    protected static void SendCommand(bool compress, int id, params object[] args)
    {
        NettyClient.Instance.Send(Pack(compress, id, args));
    }

    // A MessagePack array: the serialized id, then each argument serialized by its runtime type.
    public static byte[] Pack(bool compress, int id, object[] args)
    {
        var packet = new byte[args.Length + 1][];
        packet[0] = MessagePackSerializer.Serialize(id);
        for (int i = 0; i < args.Length; i++)
        {
            // The serializer can only be reached by reflection because each argument's type is
            // known only at run time; a null argument throws here on GetType.
            Type t = (compress ? typeof(GZipMessagePackSerializerForGeneric<>) : typeof(MessagePackSerializerForGeneric<>)).MakeGenericType(args[i].GetType());
            packet[i + 1] = (byte[])t.GetMethod("Serialize").Invoke(null, new[] { args[i] });
        }
        return MessagePackSerializer.Serialize(packet);
    }
}
