// Stand-in for the third-party Lierda.WPFHelper assembly, which no package registry serves.
// LierdaCracker.Cracker() unlocked that commercial library; a stand-in has nothing to unlock,
// so it does nothing (no crack is written).
namespace Lierda.WPFHelper
{
    public sealed class LierdaCracker
    {
        public void Cracker()
        {
        }
    }
}
