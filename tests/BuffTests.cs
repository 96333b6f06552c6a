/*
 * Drives buffs through BuffReceiver in stepped game time. The tests cover adding, refusing or
 * replacing a buff by its remaining duration, expiry with the removal event, a buff that lengthens
 * later buffs of one name, and the electric shield's life steal. Each test builds its objects with
 * the EngineTest helpers and checks the values after Run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DevilDash.Tests
{
    public class BuffTests : EngineTest
    {
        [Fact]
        public void BuffReceiverAddsReplacesOnlyWithALongerBuffAndExpires()
        {
            BuffReceiver receiver = Make<BuffReceiver>("Runner");
            VacuumCollector vacuum = receiver.gameObject.AddComponent<VacuumCollector>();
            var removed = new List<BaseBuff>();
            receiver.OnBuffRemoving += (buff, target) => removed.Add(buff);

            Assert.True(receiver.AddBuff(new MagnetBuff { Name = "magnet", Duration = 3, BonusDistance = 5 }));
            // VacuumDistance is 10 with no magnet, as the check after expiry shows, so 10 + 5 =
            // 15.
            Assert.Equal(15, vacuum.VacuumDistance);
            Run(1);
            // After 1 s the first magnet has 2 s left, so a 1.5 s one of the same name is refused
            // and its bonus of 1 never applies.
            Assert.False(receiver.AddBuff(new MagnetBuff { Name = "magnet", Duration = 1.5f, BonusDistance = 1 }));
            var longer = new MagnetBuff { Name = "magnet", Duration = 4, BonusDistance = 8 };
            Assert.True(receiver.AddBuff(longer));
            // The 4 s magnet outlasts the 2 s left and replaces the first, so its bonus is not
            // added to the old one: 10 + 8 = 18.
            Assert.Equal(18, vacuum.VacuumDistance);
            Assert.Equal(new BaseBuff[] { longer }, receiver.buffList);

            Run(4.1f);
            Assert.Empty(receiver.buffList);
            // Only the longer magnet is reported, so the one it replaced raised no OnBuffRemoving.
            Assert.Equal(new BaseBuff[] { longer }, removed);
            Assert.Equal(10, vacuum.VacuumDistance);
        }

        [Fact]
        public void ImproveDurationBuffLengthensLaterBuffsOfItsName()
        {
            BuffReceiver receiver = Make<BuffReceiver>("Runner");
            receiver.AddBuff(new ImproveBuffDurationBuff { Name = "improve", Duration = 100, buffName = "shield", rateImprove = 1.5f, timeImprove = 1 });
            var shield = new BaseBuff { Name = "shield", Duration = 4 };
            var magnet = new BaseBuff { Name = "magnet", Duration = 4 };
            receiver.AddBuff(shield);
            receiver.AddBuff(magnet);

            // 4 s × 1.5 + 1 s = 7 s for the shield, while the magnet keeps its 4 s.
            Assert.Equal(7, shield.RemainingDuration);
            Assert.Equal(4, magnet.RemainingDuration);
        }

        [Fact]
        public void LifeStealBuffRaisesTheShieldsRateUntilItExpires()
        {
            BuffReceiver receiver = Make<BuffReceiver>("Runner");
            ElectricShield shield = Child<ElectricShield>(receiver, "Shield");
            receiver.AddBuff(new LifeStealShieldBuff { Name = "steal", Duration = 1, LifeStealRate = 0.5f });
            Assert.Equal(0.5f, shield.LifeStealRate);
            Run(1.1f);
            Assert.Equal(0, shield.LifeStealRate);
        }

        [Fact]
        public void ElectricShieldStealsLifeFromAMonsterItKills()
        {
            PlayerHealth health = Stage().Character.GetComponent<PlayerHealth>();
            health.health = 1;
            ElectricShield shield = Child<ElectricShield>(health, "Shield");
            shield.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            shield.ActiveStatus = true;
            shield.LifeStealRate = 0.05f;
            Monster monster = Make<Monster>("Monster", m => m.health = 40);
            monster.gameObject.AddComponent<BoxCollider2D>();
            Run(0.02f);

            // 40 health × 0.05 = 2 life, added to the 1 left.
            Assert.Equal(3, health.health);
            Assert.False(monster);
        }
    }
}
