// Stand-in for the tween library: Human.cs imports its namespace and uses nothing from it; an
// empty namespace is not emitted, so it holds the library's entry class, empty.
namespace DG.Tweening
{
    public static class DOTween { }
}
