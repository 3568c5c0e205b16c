/*
 * Each read of GlobalHandle returns the next integer, starting at 1.
 */
namespace Platform.HW
{
    internal static class Helper
    {
        private static int _globalHandle;

        public static int GlobalHandle => ++_globalHandle;
    }
}
