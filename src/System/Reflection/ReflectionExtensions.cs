namespace System.Reflection
{
    /// <summary>
    /// <see cref="TypeInfo"/> extensions.
    /// </summary>
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Returns type is constructed generic type or not.
        /// </summary>
        /// <param name="type"><see cref="TypeInfo"/> object.</param>
        /// <returns>If <see cref="Type"/> is constructed generic type, it returns true.</returns>
        public static bool IsConstructedGenericType(this TypeInfo type)
        {
            // Forwards to the inherited Type property, giving an extension-method form of the same
            // check.
            return type.IsConstructedGenericType;
        }
    }
}
