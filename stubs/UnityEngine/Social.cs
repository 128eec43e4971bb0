// Stand-in for Unity's UnityEngine.Social (the engine can't be had here); a local player until a platform is active.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser local = new LocalUser();

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active != null ? Active.localUser : local;
    }
}
