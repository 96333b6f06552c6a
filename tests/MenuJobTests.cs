/*
 * Drives the main menu scene with Play scripts of taps, slides and waits, and checks the profile
 * returned by Saved() afterwards. The tests cover starting a game through the Loading scene,
 * buying and equipping in the shop panel, the sound sliders and their delayed save, the rating
 * panel, and the money and best-score labels. DataManager.Current.profile is the live profile that
 * the tests edit before tapping.
 */
using System.Linq;
using DevilDash.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DevilDash.Tests
{
    public class MenuJobTests : EngineTest
    {
        [Fact]
        public void PlaySavesTheProfileAndLoadsTheGameThreeSecondsAfterTheLoadingScene()
        {
            Menu();
            // Money set on the live profile is in storage right after tapping Play, so Play saves
            // before loading.
            DataManager.Current.profile.Money = 7;
            Play("tap Play", "wait 0.02");
            Assert.Equal("Loading", EngineHost.SceneName);
            Assert.Equal(7, Saved().Money);
            // The scene is still Loading at 2.9 s and is MainGame by 3.1 s.
            Play("wait 2.9");
            Assert.Equal("Loading", EngineHost.SceneName);
            Play("wait 0.2");
            Assert.Equal("MainGame", EngineHost.SceneName);
        }

        [Fact]
        public void ShopSlidesInSellsWhatTheMoneyAffordsEquipsAndSlidesOut()
        {
            Menu();
            DataManager.Current.profile.Money = 25;
            Transform panel = GameObject.Find("ShopPanel").transform;
            // The panel slides in to x 0 within 0.6 s and lists four shop items.
            Play("tap Shop", "wait 0.6");
            Assert.Equal(0, panel.localPosition.x);
            Assert.Equal(4, panel.GetComponentsInChildren<ShopItem>().Length);

            // With 25 coins, Armor and SpeedBoost use it all, so buying LongerBuffs fails and its
            // row reads x0; tapping the Armor row fills the title and description.
            Play("tap Armor/Buy", "tap SpeedBoost/Buy", "tap LongerBuffs/Buy", "tap Armor/Equip", "tap Armor");
            Inventory inventory = Saved().Inventory;
            Assert.Equal((0, 1, 1, 0), (Saved().Money, inventory.Quantity("Armor"), inventory.Quantity("SpeedBoost"), inventory.Quantity("LongerBuffs")));
            Assert.True(inventory.IsEquipped("Armor"));
            Assert.Equal(("0", "0"), (Label("ShopMoney"), Label("Money")));
            Assert.Equal(("x1 worn", "x0"), (Status("Armor"), Status("LongerBuffs")));
            Assert.Equal(("Armor", "Five hearts while worn."), (Label("ItemTitle"), Label("ItemDescription")));

            Play("tap CloseShop", "wait 0.6");
            // Closing slides the panel out to minus twice the screen width.
            Assert.Equal(-2 * Screen.width, panel.localPosition.x);
        }

        /// <summary>
        /// Reads the status text of the ShopItem on the named row, such as x1 worn.
        /// </summary>
        static string Status(string row)
        {
            return GameObject.Find(row).GetComponent<ShopItem>().StatusLabel.text;
        }

        [Fact]
        public void SoundSlidersSetTheVolumesSaveThemAfterASecondAndApplyThemAtStart()
        {
            Menu();
            // The popup opens with a dimmer behind it and both sliders at 1.
            Play("tap Sound");
            Assert.Contains("Sliders: MusicSlider 1, SoundSlider 1", Commands.Describe());
            Assert.NotNull(GameObject.Find("SoundSettingPopUp"));
            Assert.NotNull(GameObject.Find("Dimmer"));
            // Music volume applies at once, but saving waits: 0.9 s after the second slide, 1.4 s
            // after the first, the stored music volume is still 1, so the delay counts from the
            // latest change.
            Play("slide MusicSlider 0.3", "wait 0.5", "slide SoundSlider 0.6");
            Assert.Equal(0.3f, GameObject.Find("MusicSource").GetComponent<AudioSource>().volume);
            Play("wait 0.9");
            Assert.Equal(1, Saved().UserConfig.MusicVolume);
            // By 1.1 s after the last slide, with the popup closed, both new volumes are stored.
            Play("wait 0.2", "tap CloseSound");
            Assert.Equal((0.3f, 0.6f), (Saved().UserConfig.MusicVolume, Saved().UserConfig.SoundVolume));
            Assert.Null(GameObject.Find("SoundSettingPopUp"));
            Assert.Null(GameObject.Find("Dimmer"));

            // After Restart the menu applies the stored music volume to MusicSource, and the
            // sliders open at the saved values.
            Restart();
            Menu();
            Assert.Equal(0.3f, GameObject.Find("MusicSource").GetComponent<AudioSource>().volume);
            Play("tap Sound", "wait 0.02");
            Assert.Equal((0.3f, 0.6f), (GameObject.Find("MusicSlider").GetComponent<Slider>().value, GameObject.Find("SoundSlider").GetComponent<Slider>().value));
        }

        [Fact]
        public void RatingColoursTheStarsPicksThePageAndAfterwardsOpensTheStorePage()
        {
            Menu();
            Play("tap Rate");
            // The stars start black; tapping the second star colours the first two white, opens a
            // facebook page and closes the panel.
            Image[] stars = GameObject.Find("StarGrid").GetComponentsInChildren<Image>();
            Assert.All(stars, star => Assert.Equal(Color.black, star.color));
            Play("tap 2");
            Assert.Equal(new[] { true, true, false, false, false }, stars.Select(star => star.color == Color.white));
            Assert.Contains("facebook", EngineHost.OpenedURL);
            Assert.Null(GameObject.Find("RatePanel"));

            // Once rated, Rate no longer opens the panel and goes to the Google Play store page
            // instead.
            Play("tap Rate");
            Assert.Null(GameObject.Find("RatePanel"));
            Assert.Contains("play.google.com", EngineHost.OpenedURL);
        }

        [Fact]
        public void MenuShowsTheMoneyInSixDigitsAndTheBestScore()
        {
            Profile profile = Profile.LoadOrCreate(Profile.DEFAULT_PROFILE);
            profile.Money = 42;
            profile.LocalRanking.Rank(new RankingInfo(90));
            profile.LocalRanking.Rank(new RankingInfo(130));
            profile.Save();
            Menu();
            // Money is padded to six digits, and the higher of the two ranked scores, 130, shows
            // with a lower-case m.
            Assert.Equal(("000042", "130m"), (Label("Money"), Label("HighScore")));
        }
    }
}
