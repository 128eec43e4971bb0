// Stand-in for the game server (outside code): the console start.
using System;
using System.Threading;

int port = 9797;
int players = 1;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--players")
        players = int.Parse(args[i + 1]);
}

new GameServer().Start(port, players);
Console.WriteLine($"Game server on 127.0.0.1:{port}, game start at {players} player(s). Ctrl+C stops it.");
Thread.Sleep(Timeout.Infinite);
