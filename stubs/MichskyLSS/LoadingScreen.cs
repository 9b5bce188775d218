// Stand-in for the Michsky Loading Screen Studio namespace (Michsky.LSS), which the scripts only import: one empty type so the using compiles.
namespace Michsky.LSS
{
    public static class LoadingScreen { }
}
