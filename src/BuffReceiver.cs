/*
 * Keeps the list of active buffs on a game object, allowing one buff per Name, and runs their
 * timers each frame. AddBuff adds a new buff, replaces a same-named buff that has less time left,
 * or does nothing. Update calls each buff's hook, counts down its time, and drops expired buffs.
 * Outside code can observe or change buffs through the three delegate fields.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace DevilDash
{
    class BuffReceiver : MonoBehaviour
    {
        public delegate void OnBuffDelegate(BaseBuff buff, GameObject target);
        public delegate void OnBuffsDelegate(BaseBuff oldBuff, BaseBuff newBuff, GameObject target);

        public OnBuffDelegate OnBuffAdding;
        public OnBuffDelegate OnBuffRemoving;
        public OnBuffsDelegate OnBuffReplacing;

        [HideInInspector]
        public List<BaseBuff> buffList = new List<BaseBuff>();

        bool addBuff(BaseBuff buff)
        {
            if(OnBuffAdding != null)
            {
                OnBuffAdding(buff, this.gameObject);
            }
            // RemainingDuration is taken from Duration after OnBuffAdding runs, so a handler that
            // changes Duration changes this timer.
            buff.RemainingDuration = buff.Duration;

            buff.OnBuffAdded(this.gameObject);
            buffList.Add(buff);

            return true;
        }

        bool removeBuff(BaseBuff buff)
        {
            if (OnBuffRemoving != null)
            {
                OnBuffRemoving(buff, this.gameObject);
            }

            buff.OnBuffRemoved(this.gameObject);
            buffList.Remove(buff);

            return true;
        }

        bool replaceBuff(BaseBuff oldBuff, BaseBuff newBuff)
        {
            // Replacement does not raise OnBuffAdding, so adding handlers never change a replacing
            // buff's Duration.
            newBuff.RemainingDuration = newBuff.Duration;
            if (OnBuffReplacing != null)
            {
                OnBuffReplacing(oldBuff, newBuff, this.gameObject);
            }
            oldBuff.OnBeReplacedBuff(this.gameObject, newBuff);

            buffList.Remove(oldBuff);
            buffList.Add(newBuff);

            return true;
        }

        public bool AddBuff(BaseBuff buff)
        {  
            // The same-named buff decides the case: if it has 2 seconds left and the new Duration
            // is 5, it is replaced; with 6 seconds left, nothing changes and false is returned.
            var findResult = buffList.FirstOrDefault(r => r.Name == buff.Name);

            bool succeed = false;
            if (findResult == null)
            {
                succeed = addBuff(buff);
            }
            else if (findResult.RemainingDuration < buff.Duration)
            {
                succeed = replaceBuff(findResult, buff);
            }

            return succeed;
        }

        // Update is called once per frame
        protected void Update()
        {
            foreach (var buff in buffList)
            {
                buff.OnBuffUpdated(this.gameObject);
                buff.RemainingDuration -= Time.deltaTime;

                if (buff.RemainingDuration <= 0)
                {
                    buff.OnBuffRemoved(this.gameObject);

                    if (OnBuffRemoving != null)
                    {
                        OnBuffRemoving(buff, this.gameObject);
                    }
                }

                
            }

            // Expired buffs are removed after the loop, because removing them from the list during
            // the foreach would throw.
            buffList.RemoveAll(r => r.RemainingDuration <= 0);
        }
    }
}
