/*
 * For a positive mod the result is in 0..mod-1: -1 % 5 = -1, plus 5 = 4, and 4 % 5 = 4.
 */
namespace GalsaNia.Core.Util
{
    public static class MathUtil
    {
        public static int PositiveModulo(int x, int mod)
        {
            return (x % mod + mod) % mod;
        }
    }
}
