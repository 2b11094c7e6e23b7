/*
 * Keeps clip names as constants so controllers can refer to a clip by field instead of a literal
 * string. LeverController plays clips through LeverAnimName.
 */
namespace DRASALOR.EVVETO
{
    class LeverAnimName
    {
        public const string jianjieName = "_LeverFirst";
        public const string ing = "Para30-80";
        public const string Introduce01 = "_LeverSecond";
        public const string Introduce02 = "_LeverThird";
        public const string Introduce03 = "_LeverFouth";
        public const string Introduce04 = "_LeverFifth";
        public const string Introduce05 = "_LeverEnd1";
    }

    /// <summary>
    /// Clip names for the balance scene, most of them the same strings that LeBalanceController
    /// passes as literals to its play calls.
    /// </summary>
    class BalanceAnimName
    {
        public const string jianjieName = "_BalanceFirst";
        public const string Introduce01 = "_BalanceSecond";
        public const string Introduce02 = "_BalanceThird";
        public const string Introduce03 = "_BalanceFouth";
        public const string Introduce04 = "_BalanceFifth";
        public const string Introduce05 = "_BalanceSixth";
        public const string Introduce06 = "_BalanceApp";
        public const string App01 = "LeverBalanceA";
        public const string App02 = "LeverBalanceB";
        public const string AchangeB = "_Balanceachangeb";
        public const string BchangeA = "_Balancebchangea";
    }
}
