/*
 * Checks that each SyncList change is recorded as a command that another list can replay to the
 * same contents. It also checks that WriteAllData writes a snapshot that rebuilds an empty list:
 * Copy reads a leading count and hands the buffer to HandleCommand that many times.
 */
using System.Collections.Generic;
using Xunit;

public class SyncListTests
{
    public class Item
    {
        public int Id;
        public string Name;
        public float Size;
        public bool Alive;
        public byte Team;

        /// <summary>
        /// Equals compares every field, so list equality checks each value, including null and
        /// empty names.
        /// </summary>
        public override bool Equals(object o) => o is Item i && i.Id == Id && i.Name == Name && i.Size == Size && i.Alive == Alive && i.Team == Team;
        public override int GetHashCode() => Id;
    }

    static Item New(int id, string name) => new Item { Id = id, Name = name, Size = id * 0.5f, Alive = id % 2 == 0, Team = (byte)id };

    static void Replay<T>(SyncList<T> from, SyncList<T> to)
    {
        foreach (var command in from.CommandList)
        {
            to.HandleCommand(command);
        }
        // Cleared so the next Replay sends only newer commands, which the Clear replay below
        // relies on.
        from.CommandList.Clear();
    }

    static SyncList<T> Copy<T>(SyncList<T> from, SyncList<T> to)
    {
        var buffer = new SyncBuffer();
        from.WriteAllData(buffer);
        for (int n = buffer.ReadInt(); n > 0; n--)
        {
            to.HandleCommand(buffer);
        }
        return to;
    }

    [Fact]
    public void EveryOperationReplaysOnAnotherListAndWriteAllDataCopiesIt()
    {
        var list = new SyncList<Item>();
        var copy = new SyncList<Item>();
        var seen = new List<SyncListOperation>();
        copy.Callback = (op, index) => seen.Add(op);
        list.Add(New(1, "a"));
        list.Add(New(2, null));
        list.Add(New(3, "c"));
        list.Insert(1, New(4, ""));
        // The item is found by Equals, since a new instance with the same id and name is passed.
        list.Remove(New(3, "c"));
        list.RemoveAt(0);
        list[1] = New(5, "e");
        // Setting an equal value again records nothing: nine calls give eight commands and one
        // OP_SET.
        list[1] = New(5, "e");
        // The list doesn't see this field change. Dirty(0) records it, so the copy gets Size 9.
        list[0].Size = 9f;
        list.Dirty(0);
        Assert.Equal(8, list.CommandListCount);
        Replay(list, copy);
        Assert.Equal(list, copy);
        Assert.Equal(new[] { SyncListOperation.OP_ADD, SyncListOperation.OP_ADD, SyncListOperation.OP_ADD, SyncListOperation.OP_INSERT, SyncListOperation.OP_REMOVE, SyncListOperation.OP_REMOVEAT, SyncListOperation.OP_SET, SyncListOperation.OP_DIRTY }, seen);
        Assert.Equal(list, Copy(list, new SyncList<Item>()));
        list.Clear();
        Replay(list, copy);
        Assert.Empty(copy);
    }

    [Fact]
    public void TypedListsRoundTrip()
    {
        var strings = new SyncListString { "a", null, "" };
        var floats = new SyncListFloat { 1.5f, -2f };
        var ints = new SyncListInt { 7, -1 };
        var bools = new SyncListBool { true, false };
        strings.RemoveAt(0);
        floats[1] = 3.25f;
        ints.Insert(0, 42);
        // Only the first true is removed, leaving false.
        bools.Remove(true);
        var s = new SyncListString();
        var f = new SyncListFloat();
        var i = new SyncListInt();
        var b = new SyncListBool();
        Replay(strings, s);
        Replay(floats, f);
        Replay(ints, i);
        Replay(bools, b);
        Assert.Equal(new string[] { null, "" }, s);
        Assert.Equal(new[] { 1.5f, 3.25f }, f);
        Assert.Equal(new[] { 42, 7, -1 }, i);
        Assert.Equal(new[] { false }, b);
        Assert.Equal(strings, Copy(strings, new SyncListString()));
        Assert.Equal(ints, Copy(ints, new SyncListInt()));
    }
}
