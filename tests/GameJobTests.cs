/*
 * Plays the MainGame scene through the GameTest helpers and checks gameplay end to end: stage
 * start, running and scoring, level spawning, weapons, monsters, traps, pickups, buffs, the HUD,
 * portals, death and pause. Each test calls Game(), which seeds Random with 1, loads the scene and
 * returns StageManager.Current, and then drives time and input with Play scripts such as "wait 1"
 * or "press Fire". Where the profile matters, Bought writes it before Game() so the stage starts
 * with those items. Tests move the runner by assigning At and hold it on the entrance with Stop().
 * Place and Touch copy prefabs from the spawners' lists to set up monsters and pickups.
 */
using System.Linq;
using DevilDash.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DevilDash.Tests
{
    public class GameJobTests : GameTest
    {
        /// <summary>
        /// Returns whether each heart Image under PlayerHealthUI is enabled, in hierarchy order, so
        /// a test can compare the whole row at once, such as { false, false, true, true, true }.
        /// </summary>
        static bool[] Hearts()
        {
            return GameObject.Find("PlayerHealthUI").GetComponentsInChildren<Image>().Select(heart => heart.enabled).ToArray();
        }

        [Fact]
        public void StageStartsInAPickedEnvironmentWithTheBoughtItemsOnTheCharacter()
        {
            // Two SpeedBoosts and an Armor are bought, and the Armor is equipped in the body slot,
            // all before the scene loads; maxSpeed 10 and 5 of 5 health below are their effects.
            Bought("SpeedBoost", "SpeedBoost", "Armor").Equip(new EquipmentItem { Name = "Armor", Slot = "body" });
            StageManager stage = Game();

            Assert.Equal(StageState.Ready, stage.CurrentStage.State);
            Assert.Contains(stage.CurrentStage.Environment.Name, new[] { "Forest", "Prison" });
            Assert.Equal(10, Character<PlayerControl>().maxSpeed);
            Assert.Equal((5, 5), (Character<PlayerHealth>().health, Character<PlayerHealth>().maxHealth));
            Assert.All(Hearts(), Assert.True);
            Assert.Equal("0000", Label("CoinScore"));
            Restart();
            Profile saved = Saved();
            // After Restart the profile shows one game played and one of the two SpeedBoosts left,
            // so the run used one up, while the Armor stays equipped.
            Assert.Equal((1, 1, true), (saved.GameCount, saved.Inventory.Quantity("SpeedBoost"), saved.Inventory.IsEquipped("Armor")));
        }

        [Fact]
        public void RunnerKeepsItsSpeedScoresItsDistanceAndTheCameraFollowsUntilALocker()
        {
            StageManager stage = Game();
            Play("wait 1");
            Transform camera = GameObject.Find("MainCamera").transform;
            // After a second the runner moves at 8 on x, the score is its x position cast to int,
            // and the Point label pads that to five digits plus M, e.g. a score of 8 shows 00008M.
            Assert.Equal(8, Character<Rigidbody2D>().velocity.x);
            Assert.Equal((int)At.x, stage.Score);
            Assert.Equal(stage.Score.ToString("00000") + "M", Label("Point"));
            // The camera sits six units ahead of the runner on x, compared to three decimals.
            Assert.Equal(At.x + 6, camera.position.x, 3);

            // From x 114 the camera stops following: its x holds still over the next 0.1 s.
            At = new Vector3(114, 1);
            Play("wait 0.02");
            float locked = camera.position.x;
            Play("wait 0.1");
            Assert.Equal(locked, camera.position.x);
        }

        [Fact]
        public void LevelPiecesSpawnAheadForTheEnvironmentAndGoWhenLeftBehind()
        {
            StageManager stage = Game();
            Play("wait 1");
            string environment = stage.CurrentStage.Environment.Name;
            Terrain[] ground = Find<TerrainSpawner>().GetComponentsInChildren<Terrain>();
            // The first terrain piece's left edge, its position minus LeftWidth, is at x 12.
            Assert.Equal(12, ground[0].transform.position.x - ground[0].LeftWidth, 3);
            // Each piece starts exactly where the one before it ends, so the ground has no gaps or
            // overlaps.
            for (int i = 1; i < ground.Length; i++) {
                Assert.Equal(ground[i - 1].transform.position.x + ground[i - 1].RightWidth, ground[i].transform.position.x - ground[i].LeftWidth, 3);
            }
            // Distinct must leave a single name: every background is a clone of the environment's
            // prefab, e.g. BackgroundForest(Clone).
            Assert.Equal(new[] { "Background" + environment + "(Clone)" }, Find<BackgroundSpawner>().GetComponentsInChildren<Background>().Select(b => b.name).Distinct());
            Assert.Equal(new[] { environment + "Platform" }, Find<PlatformGroupSpawner>().GetComponentsInChildren<EnvironmentAdapter>().Select(a => a.GetComponent<SpriteRenderer>().sprite.name).Distinct());

            // Every piece spawned so far is collected before the jump ahead; Assert.False passes
            // on a destroyed Unity object because its bool conversion turns false once it is
            // destroyed.
            BaseSpawnee[] spawned = Object.FindObjectsOfType<BaseSpawner>().SelectMany(s => s.GetComponentsInChildren<BaseSpawnee>()).ToArray();
            At = new Vector3(300, 20);
            Play("wait 0.04");
            Assert.All(spawned, piece => Assert.False(piece));
        }

        [Fact]
        public void FireShootsOnPressAndJumpRisesOnPressAndHalvesOnRelease()
        {
            Game();
            Play("wait 1", "press Fire");
            Assert.Single(Object.FindObjectsOfType<Rocket>());
            Play("press Jump");
            Rigidbody2D body = Character<Rigidbody2D>();
            // A jump press sets an upward speed of 12; releasing while still rising halves
            // whatever speed is left.
            Assert.Equal(12, body.velocity.y);
            Play("wait 0.1");
            float rising = body.velocity.y;
            Play("release Jump");
            Assert.Equal(rising / 2, body.velocity.y);
        }

        [Fact]
        public void GunsCoolDownShowTheirMuzzleFireRocketsABurstAndAGrenade()
        {
            Game();
            // Two presses in a row yield only one rocket; the count of 2 only comes after waiting
            // out the cooldown.
            Play("wait 1", "press Fire", "press Fire", "wait 0.02");
            Rocket rocket = Find<Rocket>();
            Assert.Equal(20, rocket.rigidbody2D.velocity.x);
            Assert.Same(Runner, rocket.Shooter);
            // The flash is a clone under the gun child and is gone 0.1 s later.
            Assert.NotNull(Runner.transform.Find("DefaultGun/MuzzleFlash(Clone)"));
            Play("wait 0.1");
            Assert.Null(Runner.transform.Find("DefaultGun/MuzzleFlash(Clone)"));
            Play("wait 0.2", "press Fire");
            Assert.Equal(2, Object.FindObjectsOfType<Rocket>().Length);

            // Gun prefabs come from the buffs of the GunItems in the platform groups the spawner
            // can place, so these are the weapons a pickup would give.
            Gun[] guns = Find<PlatformGroupSpawner>().SpawningList.SelectMany(g => g.GetComponentsInChildren<GunItem>()).Select(item => item.Buff.NewWeapon).ToArray();
            Character<PlayerControl>().PrimaryWeapon = (Gun)Object.Instantiate(guns.OfType<AK47_PowerUp>().Single());
            Play("press Fire", "wait 0.2");
            // From 2 to 5 rockets: one AK47 press fires three within 0.2 s.
            Assert.Equal(5, Object.FindObjectsOfType<Rocket>().Length);
            Character<PlayerControl>().PrimaryWeapon = (Gun)Object.Instantiate(guns.OfType<Grenade>().Single());
            Play("press Fire", "wait 0.04");
            Vector2 thrown = Find<Bullet>().rigidbody2D.velocity;
            Assert.True(thrown.x > 0 && thrown.y > 0);
        }

        [Fact]
        public void MonstersRunRiseDiveHurtThePlayerAndDieShotWithEffectAndSound()
        {
            Game();
            Play("wait 1");
            // Stop keeps the runner on the entrance, so the placed monsters, not the runner's
            // motion, decide what happens.
            Stop();
            // The zombie sits 4 ahead; the rising and vulture zombies start behind, at -5, and at
            // -6 with 3 up.
            Zombie zombie = Place("Zombie", 4).GetComponent<Zombie>();
            RisingZombie rising = Place("RisingZombie", -5).GetComponent<RisingZombie>();
            rising.transform.localScale = Vector3.one;
            VultureZombie vulture = Place("VultureZombie", -6, 3).GetComponent<VultureZombie>();
            float start = zombie.transform.position.x;

            Play("wait 0.1", "press Fire", "wait 0.1");
            // The zombie walks toward the runner, to lower x; one shot leaves it at health 1, and
            // the second kills it, leaving blood and a Scream one-shot.
            Assert.True(zombie.transform.position.x < start);
            Assert.Equal(1, zombie.health);
            Play("wait 0.3", "press Fire", "wait 0.1");
            Assert.False(zombie);
            Assert.NotNull(GameObject.Find("ZombieBlood(Clone)"));
            Assert.Contains(GameObject.Find("SoundSource").GetComponent<AudioSource>().OneShots, shot => shot.clip.name == "Scream");

            // After 2.5 s health 2 shows the monsters have hurt the runner, and each Animator's
            // recorded triggers give its moves in order.
            Play("wait 2.5");
            Assert.Equal(2, Character<PlayerHealth>().health);
            Assert.Equal(new[] { "hide", "rise", "run" }, rising.GetComponent<Animator>().Triggers);
            Assert.Equal(new[] { "attack", "run", "up", "run" }, vulture.GetComponent<Animator>().Triggers);
        }

        [Fact]
        public void ElectricTrapAdaptsIsLiveOneSecondInTwoAndGoesWhenShot()
        {
            StageManager stage = Game();
            Play("wait 1");
            Stop();
            TrapSpawner spawner = Find<TrapSpawner>();
            // The trap is spawned through the TrapSpawner itself and moved 4 ahead of the runner.
            GameObject trap = spawner.Spawn(spawner.SpawningList.Find(p => p.name == "ElectricTrap"));
            trap.transform.position = At + new Vector3(4, 0);
            ParticleSystem[] lightning = trap.GetComponent<ElectricTrap>().ListLightingEffect;
            // Its sprite is swapped for the environment's own, e.g. ForestElectricTrap.
            Assert.Equal(stage.CurrentStage.Environment.Name + "ElectricTrap", trap.GetComponent<SpriteRenderer>().sprite.name);
            Assert.All(lightning, bolt => Assert.True(bolt.isPlaying));

            // At 3.1 s the trap is off, with its collider disabled and its bolts deactivated; a
            // second later it is live again.
            Play("wait 3.1");
            Assert.False(trap.GetComponent<Collider2D>().enabled);
            Assert.All(lightning, bolt => Assert.False(bolt.gameObject.activeSelf));
            Play("wait 1");
            Assert.True(trap.GetComponent<Collider2D>().enabled);
            Assert.All(lightning, bolt => Assert.True(bolt.isPlaying));
            Play("press Fire", "wait 0.2");
            Assert.False(trap);
        }

        [Fact]
        public void PickupsGiveMoneyHealthInvulnerabilityBombsAndGuns()
        {
            StageManager stage = Game();
            Play("wait 1");
            Stop();
            // Health is lowered to 2 first so the heart has room to add one.
            Character<PlayerHealth>().health = 2;
            // Each Touch places the group 10 ahead and moves its item onto the runner, so the five
            // pickups are collected one after another.
            Touch("CoinGroup", "Coin");
            Touch("HealthGroup", "Heart");
            Touch("InvulnerableGroup", "Star");
            Touch("DefaultGunGroup", "DefaultGunBox");
            Touch("Ak47PowerUpGroup", "Ak47PowerUpBox");
            Assert.Equal((1, "0001", 3), (stage.Money, Label("CoinScore"), Character<PlayerHealth>().health));
            // The star puts the runner on layer 12; three seconds later it is back on layer 0.
            Assert.Equal(12, Runner.layer);
            Assert.IsType<ElectricGun>(Character<PlayerControl>().DefaultWeapon);
            Assert.IsType<AK47_PowerUp>(Character<PlayerControl>().PrimaryWeapon);

            // The bomb group lands, shown by the Land trigger, and frees its crate from the
            // parent; moving the crate onto the runner adds one bomb.
            GameObject bombs = Place("BombGroup", 10);
            Play("wait 0.1");
            Transform crate = GameObject.Find("BombCrate").transform;
            Assert.Contains("Land", bombs.GetComponent<Animator>().Triggers);
            Assert.Null(crate.parent);
            crate.position = At;
            Play("wait 0.02");
            Assert.Equal(1, Character<LayBombs>().bombCount);

            Play("wait 3");
            Assert.Equal(0, Runner.layer);
            // By then the coin is also in the saved profile.
            Assert.Equal(1, Saved().Money);
            Play("wait 7");
            // Ten seconds after pickup the AK47 has run out and the primary slot is empty.
            Assert.Null(Character<PlayerControl>().PrimaryWeapon);
        }

        [Fact]
        public void BoughtBuffsLengthenTheShieldThatKillsAndStealsLifeAndTheMagnetPullsCoins()
        {
            // LongerBuffs and LifeSteal are owned before the run, so they head the buff list ahead
            // of the Shield picked up later.
            Bought("LongerBuffs", "LifeSteal");
            StageManager stage = Game();
            Play("wait 1");
            Stop();
            Character<PlayerHealth>().health = 1;
            Touch("ShieldGroup", "ShieldOrb");
            BuffReceiver receiver = Character<BuffReceiver>();
            Assert.Equal(new[] { "LongerBuffs", "LifeSteal", "Shield" }, receiver.buffList.Select(b => b.Name));
            // With LongerBuffs the shield has 13 s left just after pickup, checked to one decimal.
            Assert.Equal(13, receiver.buffList[2].RemainingDuration, 1);

            Play("wait 1.1");
            Transform shield = Runner.transform.Find("ElectricShield");
            Assert.Equal(Vector3.one, shield.localScale);
            // Two zombies placed against the full-size shield die within 0.04 s, and with
            // LifeSteal each kill heals one: health goes from 1 to 3.
            Zombie[] zombies = { Place("Zombie", 1.5f).GetComponent<Zombie>(), Place("Zombie", 1.5f, 0.1f).GetComponent<Zombie>() };
            Play("wait 0.04");
            Assert.All(zombies, zombie => Assert.False(zombie));
            Assert.Equal(3, Character<PlayerHealth>().health);

            Touch("MagnetGroup", "Magnet");
            Play("wait 1");
            Assert.Equal(10, Character<VacuumCollector>().VacuumDistance);
            Assert.True(stage.Money > 0);
        }

        [Fact]
        public void HudShowsHeartsABuffRowAndFlashesTheMoney()
        {
            Bought("LongerBuffs");
            Game();
            Play("wait 1");
            Stop();
            // The first two icons stay off and the next three show health, so a hit turns off the
            // rightmost lit one.
            Assert.Equal(new[] { false, false, true, true, true }, Hearts());
            Character<PlayerHealth>().TakeDamage(1);
            Assert.Equal(new[] { false, false, true, true, false }, Hearts());

            Touch("ShotGunGroup", "ShotGunBox");
            Play("wait 0.02");
            BuffDisplayer[] rows = GameObject.Find("Buffs").GetComponentsInChildren<BuffDisplayer>();
            // Rows follow the buff order: the bought LongerBuffs, then the Gun buff from the
            // shotgun box.
            Assert.Equal(new[] { "LongerBuffs", "Gun" }, rows.Select(row => row.name));
            // Fresh, it reads 9+; after 7 more seconds it reads 8 with the bar 0.56 full, which
            // fits a 16 s buff with about 7.04 s gone: 8.96 / 16 = 0.56.
            Assert.Equal(("ShotGunIcon", "9+"), (rows[1].Icon.sprite.name, rows[1].Duration.text));
            Play("wait 7");
            Assert.Equal("8", rows[1].Duration.text);
            Assert.Equal(0.56, rows[1].Progress.fillAmount, 3);

            Text money = GameObject.Find("CoinScore").GetComponent<Text>();
            Touch("CoinGroup", "Coin");
            // A coin turns the money label (1, 0.8, 0); it is white again within 1.6 s.
            Assert.Equal(new Color(1, 0.8f, 0), money.color);
            Play("wait 1.6");
            Assert.Equal(Color.white, money.color);
        }

        [Fact]
        public void PortalSwitchesTheEnvironmentBehindACurtainAndStartsOverFromTheEntrance()
        {
            StageManager stage = Game();
            Play("wait 1");
            string first = stage.CurrentStage.Environment.Name;
            // Pieces of the first environment are collected here to check later that the switch
            // destroys them all.
            BaseSpawnee[] spawned = Object.FindObjectsOfType<BaseSpawner>().SelectMany(s => s.GetComponentsInChildren<BaseSpawnee>()).ToArray();
            // Reaching x 100 starts the switch, x 115 stops the camera following, and x 130 swaps
            // the environment.
            At = new Vector3(100, 1);
            Play("wait 0.02");
            Assert.Equal(StageState.Switching, stage.CurrentStage.State);
            At = new Vector3(115, 1);
            Play("wait 0.02");
            Assert.False(Find<Camera>().GetComponent<FollowPlayer>().enabled);

            At = new Vector3(130, 1);
            Play("wait 0.02");
            string second = stage.CurrentStage.Environment.Name;
            Assert.NotEqual(first, second);
            Assert.NotNull(GameObject.Find("StageCurtain"));
            // The runner is put back at x below 1, on an entrance drawn for the second
            // environment, and the camera follows again.
            Assert.True(At.x < 1);
            Assert.All(spawned, piece => Assert.False(piece));
            Assert.Equal(second + "Entrance", GameObject.Find("Entrance(Clone)").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Find<Camera>().GetComponent<FollowPlayer>().enabled);
            // The curtain keeps the stage Switching past 2.1 s; by 2.3 s it is Ready and the
            // curtain is gone.
            Play("wait 2.1");
            Assert.Equal(StageState.Switching, stage.CurrentStage.State);
            Play("wait 0.2");
            Assert.Equal(StageState.Ready, stage.CurrentStage.State);
            Assert.Null(GameObject.Find("StageCurtain"));
        }

        [Fact]
        public void KillZoneEndsTheRunWhoseScoreIsRankedSavedShownAndRetried()
        {
            StageManager stage = Game();
            Play("wait 1");
            PlayerHealth health = Character<PlayerHealth>();
            // During 0.5 s of invulnerability a hit does nothing, leaving 3; after 0.6 s the same
            // hit takes one.
            health.MakeInvulnerableFor(0.5f);
            health.TakeDamage(1);
            Assert.Equal(3, health.health);
            Play("wait 0.6");
            health.TakeDamage(1);
            Assert.Equal(2, health.health);

            int score = stage.Score;
            // Dropping to y -5 kills the runner at 0 health; healing afterwards has no effect, and
            // Fire spawns no rocket.
            At = new Vector3(At.x, -5);
            Play("wait 0.02");
            Assert.Equal((true, 0), (health.isDied, health.health));
            health.Heal(1);
            Play("press Fire", "wait 0.02");
            Assert.Equal(0, health.health);
            Assert.Empty(Object.FindObjectsOfType<Rocket>());
            // Defeated comes two seconds after death, 0.02 plus 1.98, and a second later the
            // game-over screen shows the score as five digits with M and rank #1.
            Play("wait 1.98");
            Assert.Equal(StageState.Defeated, stage.CurrentStage.State);
            Play("wait 1");
            Assert.Equal((score.ToString("00000") + "M", "#1"), (Label("GameOverScore"), Label("GameOverRank")));
            Restart();
            Assert.Equal(score, Saved().LocalRanking.ScoreAt(0));

            // Retry reloads the game with a new StageManager in the Ready state.
            Play("tap Retry", "wait 0.04");
            Assert.NotSame(stage, StageManager.Current);
            Assert.Equal(StageState.Ready, StageManager.Current.CurrentStage.State);
        }

        [Fact]
        public void PauseHoldsTimeStillUntilTappedAgain()
        {
            Game();
            // While paused, neither Time.time nor the runner's position changes over a second of
            // frames; tapping Pause again lets the runner move on.
            Play("wait 0.5", "tap Pause", "wait 0.02");
            float time = Time.time;
            Vector3 at = At;
            Play("wait 1");
            Assert.Equal((time, at), (Time.time, At));
            Play("tap Pause", "wait 0.1");
            Assert.True(At.x > at.x);
        }
    }
}
