/*
 * Holds as constants the clip names that MoleController passes as string literals; each value must
 * match its clip name exactly.
 */
using UnityEngine;

namespace DRASALOR.EVVETO
{
    internal class MoleName
    {
        /// <summary>
        /// 开始播放动画
        /// </summary>
        public const string startName = "_Mole0-80";
        public const string shuiliusuan = "_Moleshui";
        public const string jinshu = "_MoleJinshu";
        public const string fenzire = "_Molefenzi";
        public const string daoshui = "_Mole110-180";
        public const string daoliusuan = "_Mole40-110";
        public const string part4 = "_MolePart4";
    }
}
