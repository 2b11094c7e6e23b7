/*
 * Reports trigger contacts. According to trigger, entering sends string message 6050 and exiting
 * sends 6051 with the other collider's name, then invokes the matching StringEvent if one is
 * assigned. None ignores both; Both handles both.
 */
using UnityEngine;

namespace DRASALOR.Core
{
	public class TriggerCheck : ApplicationBase
	{
        [Foldout("Trigger Params", true)]
        public TriggerEnum trigger = TriggerEnum.Enter;
        public StringEvent onTriggerEnter;
        public StringEvent onTriggerExit;

        public enum TriggerEnum : byte
        {
            None,
            Enter,
            Exit,
            Both
        }
        
        void OnTriggerEnter(Collider other)
        {
            if (trigger == TriggerEnum.Enter || trigger == TriggerEnum.Both)
            {
                SendStringMsg(6050, other.name);
                onTriggerEnter?.Invoke(other.name);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (trigger == TriggerEnum.Exit || trigger == TriggerEnum.Both)
            {
                SendStringMsg(6051, other.name);
                onTriggerExit?.Invoke(other.name);
            }
        }
	}
}
