// Stand-in for the Colyseus client plug-in (Colyseus): the game keeps the types but never connects through them.
namespace Colyseus
{
    public class Client
    {
        public string id;
    }

    public class Room
    {
        public string sessionId;
    }
}
