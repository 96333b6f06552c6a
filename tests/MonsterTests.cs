/*
 * Checks monster and HUD components built with Make on bare objects and advanced with Run and
 * EngineHost.Frame, with no scene loaded. MonsterTests covers the damaged sprite and the
 * ShieldZombie's defend state; HudTests checks how PlayerHealthDisplayer maps health onto its
 * heart icons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DevilDash.Tests
{
    public class MonsterTests : EngineTest
    {
        [Fact]
        public void MonsterShowsItsDamagedSpriteAtOneHealth()
        {
            var damaged = new Sprite();
            // Starting at health 2, one Hurt brings the monster to 1, where the damaged sprite is
            // shown.
            Monster monster = Make<Monster>("Monster", m => { m.health = 2; m.damagedEnemy = damaged; });
            SpriteRenderer renderer = monster.gameObject.AddComponent<SpriteRenderer>();
            Run(0.02f);
            monster.Hurt();
            Run(0.02f);
            Assert.Same(damaged, renderer.sprite);
        }

        [Fact]
        public void ShieldZombieBlocksBulletsAndFragmentsOnlyWhileDefending()
        {
            Make<DataManager>("Data");
            Sound();
            var blockSound = new AudioClip();
            ShieldZombie zombie = Make<ShieldZombie>("Zombie", z => {
                z.health = 5;
                z.BlockSound = blockSound;
                z.gameObject.AddComponent<Animator>();
                z.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            });
            Animator animator = zombie.GetComponent<Animator>();
            // Reads the defend bool the zombie sets on its Animator.
            bool Defending() => animator.Bools["defend"];
            Run(0.02f);
            // Steps 20 ms frames, at most 100 of them (2 s), until the zombie is defending.
            for (int i = 0; i < 100 && !Defending(); i++) EngineHost.Frame(0.02f);

            // While it defends, Bullet and Fragment damage leave health at 5, each fires a block
            // trigger and a BlockSound, and the next frame pushes the zombie to higher x.
            zombie.Hurt(1, DamageType.Bullet);
            zombie.Hurt(1, DamageType.Fragment);
            Assert.Equal(5, zombie.health);
            Assert.Equal(new[] { "block", "block" }, animator.Triggers);
            Assert.Equal(2, GameObject.Find("Sound").GetComponent<AudioSource>().OneShots.Count(s => s.clip == blockSound));
            float x = zombie.transform.position.x;
            Run(0.02f);
            Assert.True(zombie.transform.position.x > x);

            // Pure damage lands even while defending, and once the defence ends a bullet hurts
            // again: 5, 4, 3.
            zombie.Hurt(1, DamageType.Pure);
            Assert.Equal(4, zombie.health);
            for (int i = 0; i < 100 && Defending(); i++) EngineHost.Frame(0.02f);
            zombie.Hurt(1, DamageType.Bullet);
            Assert.Equal(3, zombie.health);
        }
    }

    public class HudTests : EngineTest
    {
        [Fact]
        public void HeartsShowHealthAfterTheIconsBeyondMaxHealth()
        {
            StageManager stage = Stage();
            PlayerHealthDisplayer hearts = Make<PlayerHealthDisplayer>("Hearts5");
            // The icons are the children named 1 to 5.
            Image[] icons = Enumerable.Range(1, 5).Select(i => Child<Image>(hearts, i.ToString())).ToArray();
            bool[] Shown(int health)
            {
                hearts.SetHealth(health);
                return icons.Select(icon => icon.enabled).ToArray();
            }

            // At health 0 every icon is off; with max health 5, health 4 lights the first four and
            // leaves the fifth off.
            Assert.Equal(new bool[5], Shown(0));
            stage.Character.GetComponent<PlayerHealth>().maxHealth = 5;
            Assert.Equal(new[] { true, true, true, true, false }, Shown(4));
        }
    }
}
