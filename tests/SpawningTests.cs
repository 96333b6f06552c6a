/*
 * Exercises spawning rules: which environments a spawnee accepts, which monster difficulties a
 * spawner keeps, how a rate is chosen from prioritised conditions, weighted random picks, and
 * where terrain pieces land relative to their sprite edges. Tests set the stage's current
 * difficulty or environment before acting, and fix Random.seed wherever the result depends on
 * random picks.
 */
using System.Linq;
using DevilDash.Common;
using UnityEngine;
using Xunit;
using Env = DevilDash.Common.Environment;
using Kind = DevilDash.BaseSpawner.SpawningDifficultyType;
using Start = DevilDash.TerrainSpawner.SpawningStart.SpawningStartType;

namespace DevilDash.Tests
{
    public class SpawningTests : EngineTest
    {
        [Fact]
        public void SpawneeIsAvailableForListedOrUnnamedEnvironments()
        {
            var cave = new Env("cave");
            BaseSpawnee listed = Make<BaseSpawnee>("a", s => s.SpawnableEnvironments = new() { new Env("cave") });
            BaseSpawnee anywhere = Make<BaseSpawnee>("b", s => s.SpawnableEnvironments = new() { new Env("") });
            BaseSpawnee none = Make<BaseSpawnee>("c", s => s.SpawnableEnvironments = new());

            // An Env("") entry accepts any environment, and an empty list still accepts a query
            // for Env("").
            Assert.True(listed.IsAvailableFor(cave));
            Assert.False(listed.IsAvailableFor(new Env("forest")));
            Assert.True(anywhere.IsAvailableFor(cave));
            Assert.False(none.IsAvailableFor(cave));
            Assert.True(none.IsAvailableFor(new Env("")));
        }

        /// <summary>
        /// The pool difficulties are 1, 3 and 5. At or below 3 keeps 1 and 3, and exactly 4 keeps
        /// none. Closest-down keeps the highest one not above the current value: 3 for 4, and 5 for
        /// 5.
        /// </summary>
        [Theory]
        [InlineData(Kind.LowerOrEqualTo, 3, new[] { 1, 3 })]
        [InlineData(Kind.EqualTo, 4, new int[0])]
        [InlineData(Kind.ClosestDown, 4, new[] { 3 })]
        [InlineData(Kind.ClosestDown, 5, new[] { 5 })]
        public void MonsterSpawnerKeepsTheDifficultiesItsKindAllows(Kind kind, int current, int[] expected)
        {
            Stage().CurrentStage.Difficulty = current;
            MonsterSpawner spawner = Make<MonsterSpawner>("Spawner", s => {
                s.spawningDifficulty = kind;
                foreach (int difficulty in new[] { 1, 3, 5 }) {
                    s.SpawningList.Add(Prefab<Monster>("Monster", m => {
                        m.Difficulty = difficulty;
                        m.SpawnableEnvironments = new() { new Env("") };
                    }).gameObject);
                }
                // This spawnee has no Monster component, so even when spawned it never shows up in
                // the difficulties read back below.
                s.SpawningList.Add(Prefab<BaseSpawnee>("Spawnee", b => b.SpawnableEnvironments = new() { new Env("") }).gameObject);
            });
            // A fixed seed keeps the 30 picks repeatable, so the distinct set read back is stable.
            Random.seed = 1;
            for (int i = 0; i < 30; i++) spawner.Spawn(null);

            Assert.Equal(expected, spawner.GetComponentsInChildren<Monster>().Select(m => m.Difficulty).Distinct().OrderBy(d => d));
        }

        [Fact]
        public void SpawnRateTakesTheFirstHighestPriorityMatchInItsEnvironment()
        {
            StageManager stage = Stage();
            SpawnRate rate = Make<SpawnRate>("Rate", r => r.spawnRate = new() {
                Info(true, "cave", 1, 5, 0, 2), Info(false, "cave", 3, 5, 1, 5), Info(true, "cave", 4, 4, 1, 9),
            });
            float RateAt(string environment, int difficulty)
            {
                stage.CurrentStage.Environment = new Env(environment);
                stage.CurrentStage.Difficulty = difficulty;
                return rate.Rate;
            }

            // Cave 1 matches only the first entry, so the rate is 2. Cave 4 matches all three
            // entries; priority 1 ties the second and third, and the first of those gives 5.
            // Forest 1 matches nothing and falls back to 1. Forest 4 matches only the unfiltered
            // second entry.
            Assert.Equal(2, RateAt("cave", 1));
            Assert.Equal(5, RateAt("cave", 4));
            Assert.Equal(1, RateAt("forest", 1));
            Assert.Equal(5, RateAt("forest", 4));
        }

        static SpawnRate.SpawnRateInfo Info(bool filter, string environment, float min, float max, int priority, float rate)
        {
            return new SpawnRate.SpawnRateInfo {
                Condition = new SpawnRate.SpawnRateCondition {
                    FilterEnvironment = filter, Environment = new Env(environment),
                    LevelRange = new FloatRange { Min = min, Max = max }, Priority = priority,
                },
                Rate = rate,
            };
        }

        [Fact]
        public void RandomSelectorSkipsNonPositiveRatesAndPicksByWeight()
        {
            var selector = new RandomSelector<string>();
            selector.Add("rare", 1);
            selector.Add("never", 0);
            selector.Add("never", -2);
            selector.Add("common", 3);
            Random.seed = 7;
            var picks = Enumerable.Range(0, 4000).Select(_ => selector.Select()).ToList();

            // Rates 0 and -2 are dropped, which leaves two entries. Common holds 3 of the 4
            // weight, or about 3000 of 4000 picks, with a band to allow for chance.
            Assert.Equal(2, selector.Count);
            Assert.DoesNotContain("never", picks);
            Assert.InRange(picks.Count(p => p == "common"), 2800, 3200);
        }

        [Fact]
        public void TerrainWidthsReachTheEdgesOfItsSprites()
        {
            Terrain terrain = Make<Terrain>("Terrain");
            terrain.transform.position = new Vector3(5, 0);
            SpriteRenderer left = Child<SpriteRenderer>(terrain, "Left");
            left.sprite = Sprite(2);
            left.transform.position = new Vector3(3, 0);
            SpriteRenderer right = Child<SpriteRenderer>(terrain, "Right");
            right.sprite = Sprite(2);
            right.transform.position = new Vector3(8, 0);
            Child<BoxCollider2D>(terrain, "Empty").transform.position = new Vector3(50, 0);

            // Each width-2 sprite reaches 1 past its position. The left edge at 2 is 3 from the
            // terrain at 5, and the right edge at 9 is 4 away. The child at 50 has no sprite and
            // adds nothing.
            Assert.Equal((3f, 4f), (terrain.LeftWidth, terrain.RightWidth));
        }

        [Theory]
        [InlineData(false, 5)]
        [InlineData(true, 7)]
        public void TerrainStartsAtItsConfiguredOffsetAndChainsEdgeToEdge(bool fromPlayer, float firstLeftEdge)
        {
            Stage().Character.transform.position = new Vector3(2, 0);
            TerrainSpawner spawner = Make<TerrainSpawner>("Terrain", s => {
                // Fixed puts the first left edge at XDifference 5. PlayerPosition adds the
                // character's x of 2, which gives 7.
                s.StartConfig = new TerrainSpawner.SpawningStart { StartType = fromPlayer ? Start.PlayerPosition : Start.Fixed, XDifference = 5 };
                // Lets the spawner act while the stage is Ready.
                s.SpawnableState.Add(StageState.Ready);
                s.SpawningList.Add(Prefab<Terrain>("Piece", t => {
                    t.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(4);
                    t.SpawnableEnvironments = new() { new Env("") };
                }).gameObject);
            });
            Run(0.1f);

            Terrain[] pieces = spawner.GetComponentsInChildren<Terrain>();
            // Width-4 pieces have a half-width of 2, so the first centre sits 2 past its left edge
            // and the next sits 4 further on, edge to edge.
            Assert.Equal(firstLeftEdge + 2, pieces[0].transform.position.x);
            Assert.Equal(firstLeftEdge + 6, pieces[1].transform.position.x);
        }
    }
}
