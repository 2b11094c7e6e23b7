/*
 * Holds compile-time string constants, grouped by blank lines, that other code can use by name
 * instead of repeating the literal text.
 */
namespace DRASALOR.EVVETO
{
    /// <summary>
    /// With no access modifier the class is internal. Const values are copied into the code that
    /// reads them at compile time, so changing one needs those callers rebuilt.
    /// </summary>
    class UniformAnima
    {
        //简介
        public const string jianjieName = "Para0-30";
        public const string ing = "Para30-80";
        public const string Introduce01 = "Para160-180";
        public const string Introduce02 = "Para180-190";
        public const string Introduce03 = "_Para190-350";

        public const string Introduce04 = "_ParaB";
        public const string Introduce05 = "_ParaC";
        public const string Introduce06 = "_Parahuan";
        public const string Introduce07 = "_ParaEnd";

        public const string Add01 = "";
        public const string ADDa = "";
        public const string ADDb = "_ParaAddB";
        public const string AddC = "_ParaAddC";

        public const string Addakai = "_ParaAddAopen";
        public const string Addaguan = "_ParaAddAclose";
        public const string Addbkai = "_ParaAddBopen";
        public const string Addbguan = "_ParaAddBclose";
        public const string Addckai = "_ParaAddCopen";
        public const string Addcguan = "_ParaAddCclose";
    }
}
