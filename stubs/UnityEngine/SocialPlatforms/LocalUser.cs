// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.LocalUser (the engine can't be had here): signs in at once.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => "LocalPlayer";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
