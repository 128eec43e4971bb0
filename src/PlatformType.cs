/// <summary>
/// Platforms: none, Android or iOS.
/// </summary>
public enum PlatformType
{
    None,
    Android,
    IOS
}
