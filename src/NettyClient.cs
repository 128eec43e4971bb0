/*
 * Keeps one TCP connection to the game server over DotNetty. Connect registers the receive
 * handlers once, reuses a single event-loop thread and connects in the background. Failures are
 * only logged. When the channel becomes active it is stored and OnConnected fires. Incoming frames
 * go to ReceivePacketHandler, and Send drops packets while there is no active channel. Connection
 * events and received packets arrive on the event-loop thread, not Unity's main thread.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using DotNetty.Buffers;
using DotNetty.Codecs;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using UnityEngine;

public class NettyClient
{
    public static NettyClient Instance { get; } = new NettyClient();

    public event Action OnConnected;
    public event Action OnClose;

    bool registered;
    string host;
    int port;
    IEventLoopGroup group;
    IChannel channel;

    public void Connect(string host, int port)
    {
        if (!registered)
        {
            ReceivePacketHandler.Regist_RecvHandlers();
            registered = true;
        }
        this.host = host;
        this.port = port;
        // The loop group survives reconnects and is shut down only on quit.
        group = group ?? new MultithreadEventLoopGroup(1);

        // Each frame is a 4-byte big-endian length followed by the payload. The decoder strips the
        // prefix, and the prepender adds it on write, so a 10-byte packet goes out as 14 bytes.
        var bootstrap = new Bootstrap()
            .Group(group)
            .Channel<TcpSocketChannel>()
            .Option(ChannelOption.TcpNodelay, true)
            .Handler(new ActionChannelInitializer<ISocketChannel>(ch => ch.Pipeline.AddLast(
                new LengthFieldBasedFrameDecoder(int.MaxValue, 0, 4, 0, 4),
                new LengthFieldPrepender(4),
                new PacketHandler(this))));

        // Connect returns at once. Success shows up only as ChannelActive and OnConnected.
        Task.Run(async () =>
        {
            try
            {
                await bootstrap.ConnectAsync(new IPEndPoint(IPAddress.Parse(host), port));
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Connect to {host}:{port} failed: {e.Message}");
            }
        });
    }

    public void ReConnect()
    {
        // The old channel's close is not awaited before the new connection is made.
        channel?.CloseAsync();
        Connect(host, port);
    }

    public void OnApplicationQuit()
    {
        channel?.CloseAsync();
        channel = null;
        group?.ShutdownGracefullyAsync(TimeSpan.Zero, TimeSpan.Zero);
        group = null;
    }

    public void Send(byte[] bytes)
    {
        // Send reads the channel into a local once, so a concurrent quit that clears it can't null
        // it between the check and the write.
        var ch = channel;
        if (ch == null || !ch.Active)
        {
            Debug.Log("Not connected: packet dropped");
            return;
        }
        // The array is wrapped without being copied, so the caller must not change it after
        // sending.
        ch.WriteAndFlushAsync(Unpooled.WrappedBuffer(bytes));
    }

    class PacketHandler : SimpleChannelInboundHandler<IByteBuffer>
    {
        readonly NettyClient client;

        public PacketHandler(NettyClient client)
        {
            this.client = client;
        }

        public override void ChannelActive(IChannelHandlerContext ctx)
        {
            // The channel becomes sendable only here, once the connection is live.
            client.channel = ctx.Channel;
            client.OnConnected?.Invoke();
            base.ChannelActive(ctx);
        }

        public override void ChannelInactive(IChannelHandlerContext ctx)
        {
            client.OnClose?.Invoke();
            base.ChannelInactive(ctx);
        }

        protected override void ChannelRead0(IChannelHandlerContext ctx, IByteBuffer msg)
        {
            // The handler releases the buffer when this returns, so the packet must be fully read
            // before then.
            ReceivePacketHandler.Receive_GamePacket(null, msg);
        }
    }
}
