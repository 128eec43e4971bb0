/*
 * Declares attributes whose values are set only through their constructors and kept in properties
 * with private setters, so each instance is fixed once built. The AttributeUsage on each sets its
 * targets, inheritance and multiplicity; none of these types reads or acts on its own values.
 */
using System;

namespace MessagePack
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class MessagePackObjectAttribute : Attribute
    {
        public bool KeyAsPropertyName { get; private set; }

        public MessagePackObjectAttribute(bool keyAsPropertyName = false)
        {
            KeyAsPropertyName = keyAsPropertyName;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class KeyAttribute : Attribute
    {
        /// <summary>
        /// Nullable so that a key given as a string leaves IntKey null; each constructor sets
        /// exactly one of IntKey and StringKey and leaves the other null.
        /// </summary>
        public int? IntKey { get; private set; }
        public string StringKey { get; private set; }

        public KeyAttribute(int x)
        {
            this.IntKey = x;
        }

        public KeyAttribute(string x)
        {
            this.StringKey = x;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class IgnoreMemberAttribute : Attribute
    {
        public IgnoreMemberAttribute()
        {

        }
    }

    /// <summary>
    /// AllowMultiple is true so one interface or class can list several key and subtype pairs, and
    /// Inherited is false so derived classes do not report the base's unions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class UnionAttribute : Attribute
    {
        public int Key { get; private set; }
        public Type SubType { get; private set; }

        public UnionAttribute(int key, Type subType)
        {
            Key = key;
            SubType = subType;
        }
    }

    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public class SerializationConstructorAttribute : Attribute
    {
        public SerializationConstructorAttribute()
        {

        }
    }

    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class MessagePackFormatterAttribute : Attribute
    {
        public Type FormatterType { get; private set; }
        public object[] Arguments { get; private set; }

        /// <summary>
        /// A call with only a type binds to this overload rather than the params one, so Arguments
        /// is null, not an empty array, when no extra arguments are given.
        /// </summary>
        public MessagePackFormatterAttribute(Type formatterType)
        {
            FormatterType = formatterType;
            Arguments = null;
        }

        public MessagePackFormatterAttribute(Type formatterType, params object[] arguments)
        {
            FormatterType = formatterType;
            Arguments = arguments;
        }
    }
}
