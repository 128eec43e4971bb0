// Stand-in for the game server (outside code): one room on loopback, relaying the client's commands.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;

public class GameServer
{
    // ServerProxy's ids, with the argument types of each command.
    static readonly Dictionary<int, (string Name, Type[] Types)> Commands = new Dictionary<int, (string, Type[])>
    {
        [-333603745] = ("PingPongMessageCommand", new Type[0]),
        [-103277844] = ("UserInfoCommand", new[] { typeof(int), typeof(int), typeof(string), typeof(int), typeof(int) }),
        [-1334159682] = ("MoveCommand", new[] { typeof(int), typeof(int), typeof(float), typeof(float), typeof(float) }),
        [443995428] = ("ShootCommand", new[] { typeof(int), typeof(int), typeof(float), typeof(float), typeof(float) }),
    };

    class User
    {
        public int Id;
        public NetworkStream Stream;
        public string Name;
        public int ModelId;
        public int Rating;
        public int BallId;
        // Last move; null until the user info came.
        public MoveData Move;
    }

    readonly List<User> users = new List<User>();
    TcpListener listener;
    int players;
    int nextUserId = 1;
    int nextBallId = 1;

    public void Start(int port, int players)
    {
        this.players = players;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var tcp = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(tcp));
            }
        });
    }

    public void Stop()
    {
        listener.Stop();
        lock (users)
        {
            foreach (var user in users)
                user.Stream.Close();
        }
    }

    async Task Serve(TcpClient tcp)
    {
        var user = new User { Stream = tcp.GetStream() };
        lock (users)
        {
            user.Id = nextUserId++;
            users.Add(user);
            Console.WriteLine($"User {user.Id} connected");
            Send(new[] { user }, "OnEnterRPC", 1, user.Id);
            Send(new[] { user }, "PingPongMessageRPC");
        }
        try
        {
            var head = new byte[4];
            while (true)
            {
                await user.Stream.ReadExactlyAsync(head);
                var body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
                await user.Stream.ReadExactlyAsync(body);
                lock (users)
                {
                    Handle(user, MessagePackSerializer.Deserialize<byte[][]>(body));
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"User {user.Id} left ({e.Message})");
        }
        lock (users)
        {
            users.Remove(user);
        }
        tcp.Close();
    }

    void Handle(User user, byte[][] packet)
    {
        int id = MessagePackSerializer.Deserialize<int>(packet[0]);
        if (!Commands.TryGetValue(id, out var command))
        {
            Console.WriteLine($"Unknown command {id}");
            Send(new[] { user }, "OnErrorRPC", "Unknown command " + id);
            return;
        }
        var a = command.Types.Select((t, i) => MessagePackSerializer.NonGeneric.Deserialize(t, packet[i + 1], ContractlessStandardResolver.Instance)).ToArray();
        Console.WriteLine($"User {user.Id}: {command.Name}({string.Join(", ", a)})");

        var joined = users.Where(u => u.Move != null).ToList();
        switch (command.Name)
        {
            case "UserInfoCommand":
                double angle = user.Id * 72 * Math.PI / 180;
                user.Name = (string)a[2];
                user.ModelId = (int)a[3];
                user.Rating = (int)a[4];
                user.Move = new MoveData { UserId = user.Id, X = (float)(3 * Math.Sin(angle)), Y = (float)(3 * Math.Cos(angle)) };
                joined.Add(user);
                foreach (var u in joined)
                    Send(new[] { user }, "OnUserInfoRPC", u.Id, u.Name, u.ModelId, u.Rating, u.Move.X, u.Move.Y);
                Send(joined.Where(u => u != user), "OnUserInfoRPC", user.Id, user.Name, user.ModelId, user.Rating, user.Move.X, user.Move.Y);
                if (joined.Count == players)
                {
                    Send(joined, "OnGameStartRPC");
                    foreach (var u in joined)
                        MakeBall(joined, u);
                }
                break;
            case "MoveCommand":
                user.Move = new MoveData { UserId = user.Id, X = (float)a[2], Y = (float)a[3], Dir = (float)a[4] };
                Send(joined, "OnMoveRPC", joined.Select(u => u.Move).ToList());
                break;
            case "ShootCommand":
                float x = (float)a[2], z = (float)a[3], dir = (float)a[4];
                Send(joined, "OnShootRPC", user.Id, x, z, dir);
                double dx = Math.Sin(dir * Math.PI / 180), dz = Math.Cos(dir * Math.PI / 180);
                // The nearest other user ahead within 12 units and 1.5 of the line of the shot.
                var hit = joined.Where(u => u != user)
                    .Select(u => (User: u, Ahead: (u.Move.X - x) * dx + (u.Move.Y - z) * dz, Side: Math.Abs((u.Move.X - x) * dz - (u.Move.Y - z) * dx)))
                    .Where(h => h.Ahead > 0 && h.Ahead <= 12 && h.Side <= 1.5)
                    .OrderBy(h => h.Ahead)
                    .FirstOrDefault();
                if (hit.User != null)
                    Send(joined, "OnHitPlayerRPC", hit.User.Id, user.BallId);
                MakeBall(joined, user);
                break;
        }
    }

    void MakeBall(List<User> to, User user)
    {
        user.BallId = nextBallId++;
        Send(to, "OnMakeBallRPC", user.Id, user.BallId);
    }

    // Sends an RPC under the hash of ReceivePacketHandler's method, compressed when its Command says so.
    void Send(IEnumerable<User> to, string rpc, params object[] args)
    {
        MethodInfo method = typeof(ReceivePacketHandler).GetMethod(rpc);
        byte[] packet = ProxyBase.Pack(method.GetCustomAttribute<CommandAttribute>().Compress, ProxyCodeGenerator.GetMethodHashCode(method), args);
        var frame = new byte[packet.Length + 4];
        BinaryPrimitives.WriteInt32BigEndian(frame, packet.Length);
        packet.CopyTo(frame, 4);
        foreach (var u in to)
        {
            try
            {
                u.Stream.Write(frame);
            }
            catch (IOException)
            {
            }
        }
    }
}
