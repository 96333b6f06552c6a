/*
 * Defines the base buff: a named effect with a duration whose virtual hooks do nothing, so
 * subclasses override only the events they need.
 */
using UnityEngine;
using System;

namespace DevilDash
{
    public class BaseBuff
    {
        public Sprite Icon;
        public String Name = string.Empty;
        public float Duration = 1.0f;

        [HideInInspector]
        public float RemainingDuration = 1.0f;

        public virtual void OnBuffAdded(GameObject target)
        {

        }

        public virtual void OnBuffRemoved(GameObject target)
        {

        }

        public virtual void OnBuffUpdated(GameObject target)
        {

        }

        public virtual void OnBeReplacedBuff(GameObject target, BaseBuff newBuff)
        {

        }

        public virtual BaseBuff Clone()
        {
            // Shallow copy: Duration and RemainingDuration are copied by value, while references
            // such as Icon are shared with the source.
            return (BaseBuff)this.MemberwiseClone();
        }
    }
}
