/*
 * Exception type carrying only a message, visible within this assembly.
 */
using System;

namespace MessagePack
{
    internal class TinyJsonException : Exception
    {
        public TinyJsonException(string message) : base(message) { }
    }
}
