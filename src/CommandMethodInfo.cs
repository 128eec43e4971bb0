/*
 * Holds a command's parameter types, its delegate and two flags.
 */
using System;
using System.Collections.Generic;

public class CommandMethodInfo
{
    public List<Type> ParamTypes = new List<Type>();
    public Delegate MethodDelegate;
    public bool Authenticate;
    public bool Compress;
}
