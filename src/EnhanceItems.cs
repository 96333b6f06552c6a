/*
 * Pickup items that each change the touching object after the base ActivableItem behaviour. One
 * raises PlayerControl's maxSpeed, one sets PlayerHealth's maximum and heals by the change, and
 * four give a Clone of their configured buff to the object's BuffReceiver. ShieldItem and
 * MagnetItem derive from ActiveOnContactItem, so they also react to Player contact and hide
 * themselves.
 */
using UnityEngine;

namespace DevilDash
{
    class EnhanceSpeedItem : ActivableItem
    {
        public float SpeedModify = 10F;

        public override void Apply (GameObject target)
		{
			base.Apply (target);
			PlayerControl control = target.GetComponent<PlayerControl>();
			if(control != null)
			{
				// The bonus adds up, so each pickup raises the speed by another SpeedModify.
				control.maxSpeed += SpeedModify;
			}
		}
    }

    public class EnhanceMaxHealthItem : ActivableItem
    {
        public int MaxHealth = 4;
        
        public override void Apply (GameObject target)
		{
			base.Apply(target);
			PlayerHealth health = target.GetComponent<PlayerHealth>();
			if(health != null)
			{
				// The old maximum is kept so the heal equals the change. For example, going from 3
				// to 4 heals 1, and a lower new maximum gives a negative argument.
				int prev = health.maxHealth;
				health.maxHealth = MaxHealth;
				// A dead character still gets the new maximum but is not healed.
				if(!health.isDied)
				  health.Heal(MaxHealth - prev);
			}
		}
    }

	class EnhanceLifeStealShieldItem : ActivableItem
	{
		public LifeStealShieldBuff buff;

		public override void Apply (GameObject target)
		{
			base.Apply (target);
			
			BuffReceiver receiver = target.GetComponent<BuffReceiver>();
			if(receiver != null){
				// A clone is added so the buff configured on this item is never the instance
				// handed out.
				receiver.AddBuff(buff.Clone());
			}
		}
	}

	class ShieldItem : ActiveOnContactItem
	{
		public ShieldBuff buff;
		public override void Apply (GameObject target)
		{
			base.Apply (target);
			
			BuffReceiver receiver = target.GetComponent<BuffReceiver>();
			if(receiver != null){
				receiver.AddBuff (buff.Clone());
			}
		}
	}

	class ImproveBuffDurationItem : ActivableItem
	{
		public ImproveBuffDurationBuff buff;
		
		public override void Apply (GameObject target)
		{
			base.Apply (target);
			
			BuffReceiver receiver = target.GetComponent<BuffReceiver>();
			if(receiver != null){
				receiver.AddBuff (buff.Clone());
			}
		}
	}

	public class MagnetItem : ActiveOnContactItem
	{
		public MagnetBuff buff;
		
		public override void Apply (GameObject target)
		{
			base.Apply (target);
			
			BuffReceiver receiver = target.GetComponent<BuffReceiver>();
			if(receiver != null){
				receiver.AddBuff (buff.Clone());
			}
		}
	}
}
