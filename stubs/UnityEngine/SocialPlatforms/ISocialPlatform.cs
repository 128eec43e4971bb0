// Stand-in for Unity's UnityEngine.SocialPlatforms.ISocialPlatform (the engine can't be had here).
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
