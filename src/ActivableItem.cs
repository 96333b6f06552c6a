/*
 * Base component for an item used on a target: Active runs Apply, then OnApplied, which removes
 * the component after ConsumedTime seconds when Consumable is set.
 */
using UnityEngine;

namespace DevilDash
{
    public class ActivableItem : MonoBehaviour
    {
        protected float ConsumedTime;
        public string Name;

        public bool Consumable=true;

        public virtual void Apply(GameObject target)
        {
        }
        public virtual void OnApplied(GameObject target)
        {
           if(Consumable)
           {
               // Removes only this component, not its GameObject; with ConsumedTime left at zero
               // there is no delay.
               Destroy(this, ConsumedTime);
           }

        }
        public virtual void Active(GameObject target)
        {
            Apply(target);
            OnApplied(target);
        }

    }
}
