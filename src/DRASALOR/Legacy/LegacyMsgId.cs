namespace DRASALOR.Legacy
{
    /// <summary>
    /// 消息ID of the shared Legacy panels, and the per-lesson detail ids
    /// </summary>
    public static class LegacyMsgId
    {
        public const ushort MSGID_3012 = 3012;
        public const ushort MSGID_3013 = 3013;
        public const ushort MSGID_3018 = 3018;
        public const ushort MSGID_3019 = 3019;

        /// <summary>
        /// Per lesson (LessonName), the id of each step (LegacyMsgType). Start enables the lesson's
        /// operate panel, the same id the animation event ActiveOperate sends with 3019.
        /// </summary>
        private static readonly ushort[][] _DetailMsgIds =
        {
            new ushort[] { MSGID_3019 },
        };

        public static ushort GetDetailMsgId(int lesson, LegacyMsgType msgType)
        {
            return _DetailMsgIds[lesson][(int)msgType];
        }
    }
}
