/// <summary>
/// An empty class with no fields or methods, so an instance carries nothing beyond its type.
/// </summary>
public class TitleSceneStartEvent
{
}
