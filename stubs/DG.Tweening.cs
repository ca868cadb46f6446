// Stand-in for DOTween (DG.Tweening): the game's scripts only name the namespace, so it holds one empty marker.
namespace DG.Tweening
{
    internal static class Marker
    {
    }
}
