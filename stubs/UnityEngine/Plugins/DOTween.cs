// Stand-in for the DOTween plug-in (DG.Tweening): the game names the namespace only.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
