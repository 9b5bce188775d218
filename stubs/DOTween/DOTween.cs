// Stand-in for the DOTween namespace (DG.Tweening), which the scripts only import: one empty type so the using compiles.
namespace DG.Tweening
{
    public static class DOTween { }
}
