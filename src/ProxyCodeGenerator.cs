/*
 * Builds a dispatch table from the public methods of ReceivePacketHandler that carry
 * CommandAttribute, keyed by a hash of each method's signature. It then decodes each incoming
 * MessagePack packet into a header hash plus one byte array per argument, deserializes the
 * arguments to the handler's parameter types and queues the call on the main-thread dispatcher.
 * SyncList<T> keeps a locked list and records every change as a SyncBuffer command, which a peer
 * replays through HandleCommand. Regist_RecvHandlers must run before the first Receive_GamePacket,
 * because the table stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

public class ReceivePacketHandler
{
    /// <summary>
    /// Maps a signature hash to its handler's parameter types, delegate and flags; it is filled
    /// only by Regist_RecvHandlers.
    /// </summary>
    private static Dictionary<int, CommandMethodInfo> _Command_Items;
    public static void Regist_RecvHandlers()
    {
        // A new dictionary is created on each call, so registering again rebuilds the table from
        // scratch instead of adding duplicates.
        _Command_Items = new Dictionary<int, CommandMethodInfo>();
        // GetMethods also returns inherited public methods such as ToString; the attribute check
        // below drops everything that is not a command.
        var meList = typeof(ReceivePacketHandler).GetMethods();
        foreach (var me in meList)
        {
            var arr = me.GetCustomAttributes(typeof(CommandAttribute), false);
            if (arr.Length == 0)
                continue;
            var attr = arr[0] as CommandAttribute;
            CommandMethodInfo info = new CommandMethodInfo();
            info.ParamTypes.AddRange(me.GetParameters().Select(x => x.ParameterType));
            // GetDelegateType turns the parameter types plus return type into Action or Func; for
            // example, OnEnterRPC(int, int) returning void becomes Action<int, int>.
            info.MethodDelegate = me.CreateDelegate(Expression.GetDelegateType(me.GetParameters().Select(x => x.ParameterType).Concat(new Type[] { me.ReturnType }).ToArray()));
            // Only methods named exactly LoginCommand, ReloginCommand or PingPongMessageCommand
            // are flagged as not needing authentication.
            info.Authenticate = (me.Name != "LoginCommand" &&
                                me.Name != "ReloginCommand" &&
                                me.Name != "PingPongMessageCommand");
            info.Compress = attr.Compress;

            // Parameter type names are part of the hashed signature, so overloads get different
            // keys; on a real collision the first method registered is kept and later ones are
            // only logged.
            int methodHash = ProxyCodeGenerator.GetMethodHashCode(me);
            if(_Command_Items.ContainsKey(methodHash))
            {
                Logger.Error($"Duplicated Hash Code Func Name : {me.Name}");
            }
            else
            {
                _Command_Items.Add(methodHash, info);
            }
        }
    }

    public static void Receive_GamePacket(DotNetty.Transport.Channels.IChannelHandlerContext ctx, DotNetty.Buffers.IByteBuffer buffer)
    {
        CommandMethodInfo outInfo;
        // The packet is a MessagePack array: element 0 is a byte array holding the encoded int
        // header, and each later element is a byte array holding one argument.
        object[] commandArr = MessagePack.MessagePackSerializer.Deserialize<object[]>(buffer.GetIoBuffer());
        int header = MessagePack.MessagePackSerializer.Deserialize<int>(commandArr[0] as byte[]);
        if (_Command_Items.TryGetValue(header, out outInfo))
        {
            object[] parameters = new object[outInfo.ParamTypes.Count];
            int paramIndex = 0;

            // A supplied context fills slot 0, and the loop skips IChannelHandlerContext
            // parameters so the indexes stay aligned. For a handler (ctx, int a, string b), slot 1
            // gets commandArr[1] and slot 2 gets commandArr[2]. With a null context,
            // OnEnterRPC(int, int) gets commandArr[1] and commandArr[2] in slots 0 and 1.
            if(ctx != null)
            {
                ++paramIndex;
                parameters[0] = ctx;
            }

            // This counts only the arguments that were deserialized; the +1 below skips the header
            // in commandArr[0].
            int messageIndex = 0;

            foreach (var paramInfo in outInfo.ParamTypes)
            {
                if(paramInfo == typeof(DotNetty.Transport.Channels.IChannelHandlerContext))
                {
                    continue;
                }

                Type t;
                // The attribute's Compress flag picks the gzip serializer, so that command's
                // argument bytes have to be in the gzip format.
                if(outInfo.Compress)
                {
                    t = typeof(GZipMessagePackSerializerForGeneric<>).MakeGenericType(paramInfo);
                }
                else
                {
                    t = typeof(MessagePackSerializerForGeneric<>).MakeGenericType(paramInfo);
                }
            
                // The static Deserialize method is looked up by reflection for every parameter of
                // every packet and invoked with a null target.
                MethodInfo method = t.GetMethod("Deserialize");

                parameters[paramIndex] = method.Invoke(null, new object[] { commandArr[messageIndex + 1] as byte[] });

                ++messageIndex;
                ++paramIndex;
            }

            // Deserialization happens on the calling thread, while the handler itself runs later
            // on the main thread with the captured parameters array.
            MainThreadDispatcher.Instance.Enqueue(() => 
            {
                outInfo.MethodDelegate.DynamicInvoke(parameters);
            });
        }
        else
        {
            Logger.Error($"Not Found Command {header}");
        }
    }

    #region RPC

    /// <summary>
    /// The client answers a ping by sending PingPongMessageCommand back through ServerProxy.
    /// </summary>
    [Command("Ping Pong 메시지 rpc")]
    public static void PingPongMessageRPC()
    {
        ServerProxy.PingPongMessageCommand();
    }

    [Command("에러")]
    public static void OnErrorRPC(string msg)
    {
        // The error text is logged only while the current scene state is a GameScene; otherwise it
        // is dropped.
        if(Singleton<SceneManager>.Instance.CurrentState() is GameScene)
        {
            UnityEngine.Debug.LogError(msg);
        }
    }

    [Command("유저 입장")]
    public static void OnEnterRPC(int roomId,int userId)
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene)
        {
            // The server-assigned ids are stored before the reply, and the reply then sends the
            // local nickname, SelectId and rating for that room and user.
            Singleton<GlobalData>.Instance.RoomID = roomId;
            Singleton<GlobalData>.Instance.UserID = userId;
            ServerProxy.UserInfoCommand(roomId,userId,Singleton<GlobalData>.Instance.GlobalGameData.NickName,
                Singleton<GlobalData>.Instance.GlobalGameData.SelectId,
                Singleton<GlobalData>.Instance.GlobalGameData.Rating);
        }
    }

    [Command("정보", Broadcast = true)]
    public static void OnUserInfoRPC(int userId, string name, int modelId, int rating, float x, float z)
    {
        // This and each handler below forward to the GameScene only when it is the current state,
        // so messages that arrive in another state are ignored.
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnUserInfo(userId, name, modelId, rating, x, z);
        }
    }

    [Command("게임 시작", Broadcast = true)]
    public static void OnGameStartRPC()
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnGameStart();
        }
    }

    [Command("이동", Broadcast = true, Compress = true)]
    public static void OnMoveRPC(List<MoveData> moves)
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnMove(moves);
        }
    }

    [Command("Shoot", Broadcast = true)]
    public static void OnShootRPC(int userId, float x, float z, float dir)
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnShoot(userId,x,z,dir);
        }
    }

    [Command("Make Ball", Broadcast = true)]
    public static void OnMakeBallRPC(int userId, int ballId)
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnMakeBall(userId,ballId);
        }
    }

    [Command("Hit Player", Broadcast = true)]
    public static void OnHitPlayerRPC(int userId, int ballId)
    {
        if (Singleton<SceneManager>.Instance.CurrentState() is GameScene game)
        {
            game.OnHitPlayer(userId,ballId);
        }
    }
    #endregion
}

/// <summary>
/// Empty non-generic base, so lists of different element types can be referred to through one type.
/// </summary>
public class ISyncList { }
public class SyncList<T> : ISyncList, IList<T>
{
    /// <summary>
    /// Every member below that reads or changes m_Objects takes a lock on it, except the
    /// enumerator; m_CommandList collects pending change records in the order they were made.
    /// </summary>
    List<T> m_Objects = new List<T>();
    List<SyncBuffer> m_CommandList = new List<SyncBuffer>();

    List<FieldInfo> m_FieldInfos;

    public delegate void SyncListChanged(SyncListOperation op, int itemIndex);
    SyncListChanged m_Callback;

    public int Count { get { return m_Objects.Count; } }
    public bool IsReadOnly { get { return false; } }

    /// <summary>
    /// 변수 초기화
    /// </summary>
    public SyncList()
    {
        // Fields are ordered by metadata token, so both peers walk the same field sequence only if
        // they share the same definition of T.
        m_FieldInfos = new List<FieldInfo>(typeof(T).GetFields().OrderBy(field => field.MetadataToken));
    }

    protected virtual void SerializeItem(SyncBuffer buffer, T item)
    {
        foreach(var field in m_FieldInfos)
        {
            SyncObject._Serialize(field,buffer,item);
        }
    }

    protected virtual T DeserializeItem(SyncBuffer buffer)
    {
        // Each item is created with Activator.CreateInstance, so T needs a parameterless
        // constructor.
        T item = (T)Activator.CreateInstance(typeof(T));
        foreach (var field in m_FieldInfos)
        {
           SyncObject._Deserialize(field,buffer,item);
        }
        return item;
    }

    /// <summary>
    /// 초기화에 사용
    /// </summary>
    public void WriteAllData(SyncBuffer buffer)
    {
        lock (m_Objects)
        {
            // A reader takes the count and then applies that many records, each laid out as in
            // HandleCommand, with OP_ADD and the item's index.
            buffer.WriteInt(m_Objects.Count);
            for (int i = 0; i < m_Objects.Count; ++i)
            {
                buffer.WriteByte((byte)SyncListOperation.OP_ADD);
                buffer.WriteInt(i);
                SerializeItem(buffer,m_Objects[i]);
            }
        }
    }

    #region Command 처리
    /// <summary>
    /// A record is one operation byte, an int index and a serialized item; records are only
    /// appended here, so clearing the list is left to whoever reads CommandList.
    /// </summary>
    void WriteCommand(SyncListOperation op, int itemIndex, T item)
    {
        var buffer = new SyncBuffer();
        buffer.WriteByte((byte)op);
        buffer.WriteInt(itemIndex);
        SerializeItem(buffer, item);
        m_CommandList.Add(buffer);
    }

    void WriteCommand(SyncListOperation op, int itemIndex)
    {
        // default(T) is still serialized so every record has the same layout, because
        // HandleCommand always reads an item.
        WriteCommand(op, itemIndex, default(T));
    }

    public void HandleCommand(SyncBuffer buffer)
    {
        lock (m_Objects)
        {
            byte operation = buffer.ReadByte();
            int index = buffer.ReadInt();

            // An item is read even for CLEAR and REMOVEAT, matching the writer, which always
            // writes one.
            T item = DeserializeItem(buffer);

            switch ((SyncListOperation)operation)
            {
                case SyncListOperation.OP_ADD:
                    m_Objects.Add(item);
                    break;

                case SyncListOperation.OP_CLEAR:
                    m_Objects.Clear();
                    break;

                case SyncListOperation.OP_INSERT:
                    m_Objects.Insert(index, item);
                    break;

                case SyncListOperation.OP_REMOVE:
                    // REMOVE matches by equality with the decoded item rather than by index; the
                    // sender writes index 0 for it.
                    m_Objects.Remove(item);
                    break;

                case SyncListOperation.OP_REMOVEAT:
                    m_Objects.RemoveAt(index);
                    break;

                case SyncListOperation.OP_SET:
                case SyncListOperation.OP_DIRTY:
                    m_Objects[index] = item;
                    break;

                default:
                    break;
            }

            // The callback runs after the change, still inside the lock, with the raw op and
            // index; for REMOVE the index is 0.
            m_Callback?.Invoke((SyncListOperation)operation, index);
        }
    }

    #endregion

    public void Add(T item)
    {
        lock (m_Objects)
        {
            m_Objects.Add(item);
            // The new item's index is the count after the add; in a list of two items it is
            // appended at index 2.
            WriteCommand(SyncListOperation.OP_ADD, m_Objects.Count - 1, item);
        }
    }

    public void Clear()
    {
        lock (m_Objects)
        {
            m_Objects.Clear();
            WriteCommand(SyncListOperation.OP_CLEAR, 0);
        }
    }

    public bool Contains(T item)
    {
        lock (m_Objects)
        {
            return m_Objects.Contains(item);
        }
    }

    public void CopyTo(T[] array, int index)
    {
        lock (m_Objects)
        {
            m_Objects.CopyTo(array, index);
        }
    }

    public int IndexOf(T item)
    {
        lock (m_Objects)
        {
            return m_Objects.IndexOf(item);
        }
    }

    public void Insert(int index, T item)
    {
        lock (m_Objects)
        {
            m_Objects.Insert(index, item);
            WriteCommand(SyncListOperation.OP_INSERT, index, item);
        }
    }

    public bool Remove(T item)
    {
        lock (m_Objects)
        {
            bool result = m_Objects.Remove(item);
            if (result)
            {
                // A record is written only when an item was actually removed.
                WriteCommand(SyncListOperation.OP_REMOVE, 0, item);
            }
            return result;
        }
    }

    public void RemoveAt(int index)
    {
        lock (m_Objects)
        {
            m_Objects.RemoveAt(index);
            WriteCommand(SyncListOperation.OP_REMOVEAT, index);
        }
    }

    public void Dirty(int index)
    {
        lock (m_Objects)
        {
            // Resends the current item at the index as OP_DIRTY, which the receiver applies like
            // SET; this covers changes made inside an item.
            WriteCommand(SyncListOperation.OP_DIRTY, index, m_Objects[index]);
        }
    }

    public T this[int i]
    {
        get
        {
            lock (m_Objects)
            {
                return m_Objects[i];
            }
        }
        set
        {
            lock (m_Objects)
            {
                // A record is written only when the new value differs by Equals. Setting null over
                // null returns without writing anything, while replacing null with a value always
                // records OP_SET.
                bool same = false;
                if (m_Objects[i] == null)
                {
                    if (value == null)
                        return;
                }
                else
                {
                    same = m_Objects[i].Equals(value);
                }

                m_Objects[i] = value;

                if (!same)
                {
                    WriteCommand(SyncListOperation.OP_SET, i, value);
                }
            }
        }
    }

    /// <summary>
    /// The enumerator walks the underlying list directly without taking the lock.
    /// </summary>
    public IEnumerator<T> GetEnumerator() { return m_Objects.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public SyncListChanged Callback { get => m_Callback; set => m_Callback = value; }
    public List<SyncBuffer> CommandList { get => m_CommandList; }
    public int CommandListCount { get => m_CommandList.Count; }
}

#region SyncList
/// <summary>
/// These sealed lists write the value itself instead of looping over fields by reflection.
/// </summary>
public sealed class SyncListString : SyncList<string>
{
    protected override void SerializeItem(SyncBuffer buffer, string item)
    {
        buffer.WriteString(item);
    }

    protected override string DeserializeItem(SyncBuffer buffer)
    {
        return buffer.ReadString();
    }
}

public sealed class SyncListFloat : SyncList<float>
{
    protected override void SerializeItem(SyncBuffer buffer, float item)
    {
        buffer.WriteFloat(item);
    }

    protected override float DeserializeItem(SyncBuffer buffer)
    {
        return buffer.ReadFloat();
    }
}

public sealed class SyncListInt : SyncList<int>
{
    protected override void SerializeItem(SyncBuffer buffer, int item)
    {
        buffer.WriteInt(item);
    }

    protected override int DeserializeItem(SyncBuffer buffer)
    {
        return buffer.ReadInt();
    }
}

public sealed class SyncListBool : SyncList<bool>
{
    protected override void SerializeItem(SyncBuffer buffer, bool item)
    {
        buffer.WriteBool(item);
    }

    protected override bool DeserializeItem(SyncBuffer buffer)
    {
        return buffer.ReadBool();
    }
}
#endregion


public class SyncVarAttribute : System.Attribute
{
    public string hook;
}

public class SyncVarData
{
    public const int SYNCVAR = 0;
    public const int SYNCLIST = 1;

    /// <summary>
    /// Holds SYNCVAR or SYNCLIST from the constants above.
    /// </summary>
    public int SycVarType;
    public int VarHash;
    public object v;
    public FieldInfo Field;
    public Delegate MethodDelegate;
}

public static class ProxyCodeGenerator
{
    // FNV-1a over "Type.Method(Param,...)": the same number in every process.
    public static int GetMethodHashCode(MethodInfo method)
    {
        string signature = method.DeclaringType.Name + "." + method.Name + "(" + string.Join(",", method.GetParameters().Select(p => p.ParameterType.Name)) + ")";
        // These are the 32-bit FNV offset basis and prime. The loop XORs UTF-16 chars rather than
        // bytes, and the multiply wraps because the code runs unchecked. Type names are short, for
        // example "ReceivePacketHandler.OnEnterRPC(Int32,Int32)".
        uint hash = 2166136261;
        foreach (char c in signature)
        {
            hash = (hash ^ c) * 16777619;
        }
        // The cast keeps the bit pattern, so hashes at or above 2^31 become negative ints.
        return (int)hash;
    }
}
