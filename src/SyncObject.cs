/*
 * Writes or reads a single field of an object through a SyncBuffer, choosing the buffer method
 * from the field's type code. Only int, byte, string, float and bool fields are handled, and any
 * other type throws NotSupportedException. The buffer carries no field names or types, so reads
 * must visit the same fields in the same order as the writes did.
 */
using System;
using System.Reflection;

public static class SyncObject
{
    // A null item (the default item of a clear or remove-at) gives the field type's default.
    static T Get<T>(FieldInfo field, object item)
    {
        return item == null ? default(T) : (T)field.GetValue(item);
    }

    public static void _Serialize(FieldInfo field, SyncBuffer buffer, object item)
    {
        switch (Type.GetTypeCode(field.FieldType))
        {
            case TypeCode.Int32:
                // A null item writes 0 here, which is the same bytes as a field that holds 0.
                buffer.WriteInt(Get<int>(field, item));
                break;
            case TypeCode.Byte:
                buffer.WriteByte(Get<byte>(field, item));
                break;
            case TypeCode.String:
                buffer.WriteString(Get<string>(field, item));
                break;
            case TypeCode.Single:
                buffer.WriteFloat(Get<float>(field, item));
                break;
            case TypeCode.Boolean:
                buffer.WriteBool(Get<bool>(field, item));
                break;
            default:
                throw new NotSupportedException(field.FieldType.Name);
        }
    }

    /// <summary>
    /// Unlike _Serialize, item must be non-null here because SetValue writes into it.
    /// </summary>
    public static void _Deserialize(FieldInfo field, SyncBuffer buffer, object item)
    {
        switch (Type.GetTypeCode(field.FieldType))
        {
            case TypeCode.Int32:
                field.SetValue(item, buffer.ReadInt());
                break;
            case TypeCode.Byte:
                field.SetValue(item, buffer.ReadByte());
                break;
            case TypeCode.String:
                field.SetValue(item, buffer.ReadString());
                break;
            case TypeCode.Single:
                field.SetValue(item, buffer.ReadFloat());
                break;
            case TypeCode.Boolean:
                field.SetValue(item, buffer.ReadBool());
                break;
            default:
                throw new NotSupportedException(field.FieldType.Name);
        }
    }
}
