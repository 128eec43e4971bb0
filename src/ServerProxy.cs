/*
 * Static helpers that forward game and login requests to ProxyBase.SendCommand, each passing
 * false, its own fixed integer constant and then its arguments in the listed order.
 */
using UnityEngine;

class ServerProxy : ProxyBase
{
    public static void PingPongMessageCommand()
    {
        SendCommand(false, -333603745);
    }
                                                                    
    /// <summary>
    /// Argument types differ per command (ints, a string, floats, a long, an enum), so each call
    /// fixes both the order and the types sent after the constant.
    /// </summary>
    public static void UserInfoCommand(int roomId, int userId, string name, int modelId, int rating)
    {
        SendCommand(false, -103277844, roomId, userId, name, modelId, rating);
    }
    public static void MoveCommand(int roomId, int userId, float x, float z, float dir)
    {
        SendCommand(false, -1334159682, roomId, userId, x, z, dir);
    }
    public static void ShootCommand(int roomId, int userId, float x, float z, float dir)
    {
        SendCommand(false, 443995428, roomId, userId, x, z, dir);
    }

    // Social
    public static void LoginCommand(string id, string password, string deviceId, PlatformType platformType)
    {
        SendCommand(false, 838611873, id, password, deviceId, platformType);
    }

    public static void ReloginCommand(long sn, string authKey)
    {
        SendCommand(false, -1735291378, sn, authKey);
    }
}
