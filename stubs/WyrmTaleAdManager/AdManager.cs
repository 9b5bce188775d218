// Stand-in for the WyrmTale Ad Manager Pack namespace (Com.WyrmTale.AdManagerPack), which the scripts only import: one empty type so the using compiles.
namespace Com.WyrmTale.AdManagerPack
{
    public static class AdManager { }
}
