/*
 * Marks a method as a command, carrying broadcast and compression flags.
 */
using System;

public class CommandAttribute : Attribute
{
    public bool Broadcast { get; set; }
    public bool Compress { get; set; }

    public CommandAttribute(string description)
    {
    }
}
