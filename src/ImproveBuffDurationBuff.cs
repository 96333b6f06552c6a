/*
 * While active, this buff subscribes to the receiver's OnBuffAdding. Buffs added later that match
 * buffName, or every buff when buffName is empty, get a scaled and lengthened Duration.
 */
using UnityEngine;
using System;

namespace DevilDash
{
    [Serializable]
    public class ImproveBuffDurationBuff : BaseBuff
    {
        public string buffName;
        public float rateImprove;
        public float timeImprove;

        public void BuffAddingHandler(BaseBuff buff, GameObject target)
        {
            if (String.IsNullOrEmpty(buffName) || buff.Name == buffName)
            {
                // Example: Duration 4, rateImprove 1.5 and timeImprove 2 give 8, and the receiver
                // then sets RemainingDuration from this new value.
                buff.Duration = buff.Duration * rateImprove + timeImprove;
            }
        }

        public override void OnBuffAdded(GameObject target)
        {
            base.OnBuffAdded(target);

            var receiver = target.GetComponent<BuffReceiver>();
            if(receiver != null)
            {
                receiver.OnBuffAdding += BuffAddingHandler;
            }
        }

        public override void OnBuffRemoved(GameObject target)
        {
            base.OnBuffRemoved(target);

            var receiver = target.GetComponent<BuffReceiver>();
            if (receiver != null)
            {
                receiver.OnBuffAdding -= BuffAddingHandler;
            }
        }
    }
}
