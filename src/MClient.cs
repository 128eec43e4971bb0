/*
 * Wraps the shared NettyClient singleton. It attaches connect and close log handlers, then
 * connects to a loopback or a remote endpoint chosen by TestLocal, and forwards reconnect and
 * shutdown requests to the client.
 */
using UnityEngine;
using Colyseus;

public class MClient : Singleton<MClient>
{
    private Client client;
    private Room room;    

    public bool TestLocal = true;
    string serverName = "game-server.example";
    string port = "80";
    string roomName = "battle";
    public string ID { get { return client.id; } }
    public string SessionID { get { return room.sessionId; } }
    /// <summary>
    /// Each call attaches another pair of handlers to the shared events, so a second call logs each
    /// event twice.
    /// </summary>
    public void ConnecteServer()
    {
        NettyClient.Instance.OnConnected += () =>
        {
            Debug.Log("Connected!");

            MainThreadDispatcher.Instance.Enqueue(() =>
            {
            });
        };

        NettyClient.Instance.OnClose += () =>
        {
            Debug.Log("Close!");
        };

        // Both endpoints use port 9797; TestLocal only changes the host.
        if (TestLocal)
        {
            NettyClient.Instance.Connect("127.0.0.1", 9797);
        }
        else
        {
            NettyClient.Instance.Connect("203.0.113.10", 9797);
        }
    }

    public void ReConnect()
    {
        NettyClient.Instance.ReConnect();
    }

    /// <summary>
    /// Manual closing and application exit both run through OnApplicationQuit, so the connection is
    /// shut down the same way in both cases.
    /// </summary>
    public void Close()
    {
        OnApplicationQuit();
    }

    void OnApplicationQuit()
    {
        NettyClient.Instance.OnApplicationQuit();
    }
}
