/*
 * A singly linked list node that holds one LegacyMonoBase, with next left null until another node
 * is linked.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace DRASALOR.Legacy
{
    public class LegacyEventNode
    {
        public LegacyMonoBase data;
        public LegacyEventNode next;

        public LegacyEventNode(LegacyMonoBase tmpMono)
        {
            data = tmpMono;
            next = null;
        }

    }
}
