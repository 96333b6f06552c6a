/*
 * Tests the saved profile and its parts: persistence across Restart, Inventory quantities, slots
 * and JSON, the ten-place RankingTable and UserConfiguration parsing. The persistence tests save a
 * named profile and read it back after Restart. The other tests build an Inventory, RankingTable
 * or UserConfiguration directly and check the values their calls return.
 */
using DevilDash.Profiles;
using Xunit;

namespace DevilDash.Tests
{
    public class ProfileTests : EngineTest
    {
        [Fact]
        public void ProfileSurvivesARestartThroughPlayerPrefs()
        {
            Profile profile = Profile.LoadOrCreate("p");
            profile.Name = "Devil";
            profile.Money = 120;
            profile.GameCount = 4;
            profile.Tutorial = false;
            profile.LocalRanking.Rank(new RankingInfo(30));
            profile.LocalRanking.Rank(new RankingInfo(70));
            profile.Inventory.Add("perfume", 2);
            profile.Inventory.Equip("perfume", "accessory1");
            profile.UserConfig.MusicVolume = 0.25f;
            profile.Save();
            Restart();

            Profile loaded = Profile.LoadOrCreate("p");

            Assert.Equal(("Devil", 120, 4, false), (loaded.Name, loaded.Money, loaded.GameCount, loaded.Tutorial));
            // Every field comes back after Restart, and ranks come back highest first: 70, 30.
            Assert.Equal(new[] { 70, 30 }, loaded.LocalRanking.Ranks.ConvertAll(r => r.Score));
            Assert.Equal(2, loaded.Inventory.Quantity("perfume"));
            Assert.True(loaded.Inventory.IsEquipped("perfume"));
            Assert.Equal(0.25f, loaded.UserConfig.MusicVolume);
        }

        [Fact]
        public void LoadOrCreateMakesANamedTutorialProfileOnceAndExistFollowsTheName()
        {
            // LoadOrCreate on a missing name makes a tutorial profile named after it, and Exist is
            // true from then on.
            Assert.False(Profile.Exist("p"));
            Profile created = Profile.LoadOrCreate("p");
            Assert.Equal(("p", true), (created.Name, created.Tutorial));
            Assert.True(Profile.Exist("p"));

            created.Money = 5;
            // Blanking the name before saving makes Exist("p") false, and LoadOrCreate starts over
            // at 0 money, so the money 5 is not stored under p.
            created.Name = "";
            created.Save();
            Assert.False(Profile.Exist("p"));
            Assert.Equal(0, Profile.LoadOrCreate("p").Money);
        }

        [Fact]
        public void ClearDropsRanksAndInventoryButKeepsTheRestSaved()
        {
            Profile profile = Profile.LoadOrCreate("p");
            profile.Money = 9;
            profile.LocalRanking.Rank(new RankingInfo(10));
            profile.Inventory.Add("hat");
            profile.Inventory.Equip("hat", "head");
            // Clear is followed by Restart with no Save, yet money 9 comes back while ranks, items
            // and equipment are gone, so Clear stores its own result.
            profile.Clear();
            Restart();

            Profile loaded = Profile.Load("p");
            Assert.Equal(("p", 9), (loaded.Name, loaded.Money));
            Assert.Empty(loaded.LocalRanking.Ranks);
            Assert.Empty(loaded.Inventory.Items);
            Assert.Empty(loaded.Inventory.Equipments);
        }

        [Fact]
        public void InventoryQuantitiesAddUpAndRemovalFloorsAtZero()
        {
            var inventory = new Inventory();
            // Add returns the new quantity; a negative amount leaves 3 unchanged.
            Assert.Equal(1, inventory.Add("potion"));
            Assert.Equal(3, inventory.Add("potion", 2));
            Assert.Equal(3, inventory.Add("potion", -1));
            // Remove floors at 0 and drops the item, and removing an absent item returns 0; Remove
            // with no count takes the whole stack of 4.
            Assert.Equal(2, inventory.Remove("potion", 1));
            Assert.Equal(0, inventory.Remove("potion", 100));
            Assert.False(inventory.Contains("potion"));
            Assert.Equal(0, inventory.Remove("potion", 1));
            inventory.Add("gem", 4);
            Assert.Equal(4, inventory.Remove("gem"));
            Assert.Equal(0, inventory.Quantity("gem"));
        }

        [Fact]
        public void EquipNeedsTheItemAndASlotHoldsOneItem()
        {
            var inventory = new Inventory();
            // Equip fails for an item not held, and a slot holds one item, so helmet replaces hat;
            // Unequip returns the item's name, then null once the slot is empty, and the item
            // stays in the inventory.
            Assert.False(inventory.Equip("hat", "head"));
            inventory.Add("hat");
            inventory.Add("helmet");
            Assert.True(inventory.Equip("hat", "head"));
            Assert.True(inventory.Equip("helmet", "head"));
            Assert.False(inventory.IsEquipped("hat"));
            Assert.Equal("helmet", inventory.Unequip("head"));
            Assert.Null(inventory.Unequip("head"));
            Assert.False(inventory.IsEquipped("helmet"));
            Assert.True(inventory.Contains("helmet"));
        }

        [Fact]
        public void InventoryJsonRoundTripsAndBadJsonEmptiesIt()
        {
            var inventory = new Inventory();
            inventory.Add("hat", 2);
            inventory.Equip("hat", "head");
            var copy = new Inventory();
            copy.FromJson(inventory.ToJson());
            Assert.Equal(2, copy.Quantity("hat"));
            Assert.True(copy.IsEquipped("hat"));

            // An empty string leaves the contents as they are, while malformed JSON empties both
            // items and equipment.
            copy.FromJson("");
            Assert.Equal(2, copy.Quantity("hat"));
            copy.FromJson("{ not json");
            Assert.Empty(copy.Items);
            Assert.Empty(copy.Equipments);
        }

        [Fact]
        public void RankingKeepsDescendingOrderTiesBelowAndTenPlaces()
        {
            var table = new RankingTable();
            // Rank returns the index taken: 50 goes to 0, 80 goes above it at 0, and a second 50
            // lands below its equal at 2.
            Assert.Equal(0, table.Rank(new RankingInfo(50)));
            Assert.Equal(0, table.Rank(new RankingInfo(80)));
            var tie = new RankingInfo(50);
            Assert.Equal(2, table.Rank(tie));
            Assert.Same(tie, table.Ranks[2]);
            // Seven 20s fill the table to 10: 80, 50, 50, then seven 20s.
            for (int i = 0; i < 7; i++) table.Rank(new RankingInfo(20));
            Assert.Equal(10, table.Ranks.Count);

            // When full, another 20 would go below its ties with no room, so it returns -1; 60
            // takes index 1 and the last 20 drops out, keeping 10.
            Assert.Equal(-1, table.Rank(new RankingInfo(20)));
            Assert.Equal(1, table.Rank(new RankingInfo(60)));
            Assert.Equal(10, table.Ranks.Count);
            Assert.Equal(new[] { 80, 60, 50, 50 }, table.Ranks.GetRange(0, 4).ConvertAll(r => r.Score));
            // An index past the end gives a score of 0.
            Assert.Equal(0, table.ScoreAt(10));
        }

        [Fact]
        public void UserConfigurationReadsJsonAndKeepsItsVolumesOnBadJson()
        {
            var config = new UserConfiguration();
            config.FromJson("{\"MusicVolume\":0.5,\"SoundVolume\":0.25}");
            Assert.Equal((0.5f, 0.25f), (config.MusicVolume, config.SoundVolume));
            // Malformed JSON leaves the earlier volumes in place.
            config.FromJson("{ not json");
            Assert.Equal((0.5f, 0.25f), (config.MusicVolume, config.SoundVolume));
        }
    }
}
