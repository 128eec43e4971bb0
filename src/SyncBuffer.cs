/*
 * Packs primitive values into one in-memory stream that a single writer and a single reader share.
 * Each write first seeks to the end, and each read first restores its saved position and
 * afterwards stores where it stopped. Writes and reads can therefore interleave without disturbing
 * each other.
 */
using System;
using System.IO;

/// <summary>
/// Values are read back in the order written; writes always append, reads keep their own position.
/// </summary>
public class SyncBuffer
{
    readonly MemoryStream m_Stream = new MemoryStream();
    readonly BinaryWriter m_Writer;
    readonly BinaryReader m_Reader;
    /// <summary>
    /// Offset of the next unread byte; it starts at 0 and only moves forward as values are read.
    /// </summary>
    long m_ReadPosition;

    public SyncBuffer()
    {
        m_Writer = new BinaryWriter(m_Stream);
        m_Reader = new BinaryReader(m_Stream);
    }

    BinaryWriter Writer()
    {
        m_Stream.Seek(0, SeekOrigin.End);
        return m_Writer;
    }

    T Read<T>(Func<BinaryReader, T> read)
    {
        // Needed because a write made since the last read has left the stream at its end.
        m_Stream.Position = m_ReadPosition;
        T value = read(m_Reader);
        m_ReadPosition = m_Stream.Position;
        return value;
    }

    public void WriteInt(int value) { Writer().Write(value); }
    public int ReadInt() { return Read(r => r.ReadInt32()); }

    public void WriteByte(byte value) { Writer().Write(value); }
    public byte ReadByte() { return Read(r => r.ReadByte()); }

    public void WriteFloat(float value) { Writer().Write(value); }
    public float ReadFloat() { return Read(r => r.ReadSingle()); }

    public void WriteBool(bool value) { Writer().Write(value); }
    public bool ReadBool() { return Read(r => r.ReadBoolean()); }

    // A flag byte comes first so that null and "" stay apart.
    public void WriteString(string value)
    {
        var writer = Writer();
        writer.Write(value != null);
        if (value != null)
            writer.Write(value);
    }

    /// <summary>
    /// As with the other reads, reading past the written data makes BinaryReader throw
    /// EndOfStreamException.
    /// </summary>
    public string ReadString() { return Read(r => r.ReadBoolean() ? r.ReadString() : null); }
}
