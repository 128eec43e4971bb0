/*
 * Adds two helpers to IFormatterResolver: one fetches a generic formatter and turns a null result
 * into a FormatterNotRegisteredException, and the other reaches the same GetFormatter through
 * reflection when the type is known only at run time.
 */
using MessagePack.Formatters;
using System;
using System.Reflection;

namespace MessagePack
{
    public static class FormatterResolverExtensions
    {
        public static IMessagePackFormatter<T> GetFormatterWithVerify<T>(this IFormatterResolver resolver)
        {
            IMessagePackFormatter<T> formatter;
            try
            {
                formatter = resolver.GetFormatter<T>();
            }
            catch (TypeInitializationException ex)
            {
                // A failing static initializer arrives wrapped in TypeInitializationException; the
                // loop walks to the innermost exception so that root cause is what the caller
                // sees.
                Exception e = ex;
                while (e.InnerException != null) e = e.InnerException;
                throw e;
            }

            if (formatter == null)
            {
                throw new FormatterNotRegisteredException(typeof(T).FullName + " is not registered in this resolver. resolver:" + resolver.GetType().Name);
            }

            return formatter;
        }

        public static object GetFormatterDynamic(this IFormatterResolver resolver, Type type)
        {
            return typeof(IFormatterResolver)
                .GetRuntimeMethod(nameof(resolver.GetFormatter), Type.EmptyTypes)
                .MakeGenericMethod(type)
                .Invoke(resolver, null);
        }
    }

    public class FormatterNotRegisteredException : Exception
    {
        public FormatterNotRegisteredException(string message) : base(message) { }
    }
}
