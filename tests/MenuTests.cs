/*
 * Drives the main menu through taps and checks progress, saving, page switching, the ball shop,
 * sound and ads. The results are read from the save file's JSON, the active panels and the lines
 * that Output lists. Ads are steered through Advertisement.result and counted by the "Ad shown"
 * lines in that output.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayTest
{
    [Fact]
    public void Progress_starts_fresh_and_every_change_is_saved_and_loaded_again()
    {
        // A fresh start has 0 coins, with level 1, ball 0 and aimer 0 unlocked. The 50 coins of a
        // rewarded ad must reach the save file and survive Game.Launch reading it back.
        Assert.Equal(0, Manager.GetTotalNumberOfCoins());
        Assert.True(Manager.levelsUnlocked[1] && Manager.ballsUnlocked[0] && Manager.aimersUnlocked[0]);
        Assert.False(Manager.levelsUnlocked[2] || Manager.ballsUnlocked[1]);

        Do("tap RewardedAd");
        Assert.Contains("\"totalCoins\":50", File.ReadAllText(SaveFile));

        Game.Launch();
        Assert.Equal(50, Manager.GetTotalNumberOfCoins());
        Assert.True(Manager.levelsUnlocked[1]);
    }

    [Fact]
    public void A_save_that_is_not_json_is_ignored()
    {
        // A file that is not JSON leaves progress at 0 coins and is left in the file unchanged.
        File.WriteAllText(SaveFile, "not json");
        Game.Launch();

        Assert.Equal(0, Manager.GetTotalNumberOfCoins());
        Assert.Equal("not json", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void Menu_buttons_switch_pages()
    {
        GameObject[] pages = { Menu.mainCanvas, Menu.levelSelectCanvas, Menu.projectileSelectCanvas, Menu.WorldSelectCanvas, Menu.helpCanvas };
        // Index 0 is the main page, reached only through Back, so its tap is null and the loop
        // starts at 1. Each tap must show its own page and nothing else.
        string[] taps = { null, "Play", "Shop", "Worlds", "Help" };
        for (int page = 1; page < pages.Length; page++)
        {
            Do("tap " + taps[page]);
            Assert.Equal(new[] { page }, Enumerable.Range(0, pages.Length).Where(i => pages[i].activeSelf));
            Do("tap Back");
            Assert.Equal(new[] { 0 }, Enumerable.Range(0, pages.Length).Where(i => pages[i].activeSelf));
        }
    }

    [Fact]
    public void Mute_toggles_the_sound_and_its_sprite()
    {
        Do("tap Mute");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", Get<Image>("Mute").sprite.name);

        Do("tap Mute");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundOn", Get<Image>("Mute").sprite.name);
    }

    [Fact]
    public void Level_select_opens_unlocked_levels_with_their_stars_and_pages_between_its_ends()
    {
        Save(0);
        // Level 1's stars are set after Save(0) and show as stars2 on the level select. The four
        // pages can't be paged past either end, and from the last page LevelsLeft goes to index 2.
        Manager.starsOfEachLevel[1] = 2;
        Do("tap Play");

        Assert.Contains("button Level1 stars2: can tap", Output("show"));
        Assert.Contains("can't tap Level2", Output("tap Level2"));
        Assert.Contains("can't tap LevelsLeft", Output("tap LevelsLeft"));

        Do("tap LevelsRight", "tap LevelsRight", "tap LevelsRight");
        Assert.True(Menu.AllLevelSelectPanels[3].activeSelf);
        Assert.Contains("can't tap LevelsRight", Output("tap LevelsRight"));

        Do("tap LevelsLeft");
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 4).Where(i => Menu.AllLevelSelectPanels[i].activeSelf));
    }

    [Fact]
    public void Ball_shop_sells_balls_for_coins_and_selects_them()
    {
        Do("tap RewardedAd", "tap Shop");
        Assert.Equal("20", Get<Text>("Price1").text);

        // Ball 3 stays locked at 50 coins. Ball 1 costs 20, so 50 - 20 = 30 remain and its Unlock
        // button goes; choosing it shows ball1 and plays only trail 1.
        Do("tap Unlock3");
        Assert.False(Manager.ballsUnlocked[3]);
        Assert.Equal(50, Manager.GetTotalNumberOfCoins());

        Do("tap Unlock1");
        Assert.True(Manager.ballsUnlocked[1]);
        Assert.Equal("30", Get<Text>("TotalCoins").text);
        Assert.Null(Named("Unlock1"));
        Assert.Contains("\"totalCoins\":30", File.ReadAllText(SaveFile));

        Do("tap Ball1");
        Assert.Equal("ball1", Menu.menuBall.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("ball1", Get<Image>("SelectedBall").sprite.name);
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, Scenes.Balls).Where(i => Menu.ballTrailParticles[i].isPlaying));
        Assert.Contains("\"ballIndex\":1", File.ReadAllText(SaveFile));

        Do("tap BallsRight", "tap BallsRight");
        Assert.True(Menu.AllBallSelectPanels[2].activeSelf);
        Assert.Contains("can't tap BallsRight", Output("tap BallsRight"));
    }

    [Theory]
    [InlineData(40, true)]
    [InlineData(39, false)]
    public void A_ball_unlocks_with_coins_equal_to_its_price(int coins, bool unlocked)
    {
        // Ball 2 costs 40: 40 coins unlock it and leave 0, while 39 coins leave it locked and keep
        // all 39.
        Save(coins);
        Do("tap Shop", "tap Unlock2");

        Assert.Equal(unlocked, Manager.ballsUnlocked[2]);
        Assert.Equal(unlocked ? 0 : coins, Manager.GetTotalNumberOfCoins());
    }

    [Fact]
    public void The_level_select_and_the_shop_open_again_on_their_first_pages()
    {
        // Going Back and reopening must show page 0 again in both the level select and the shop,
        // and BallsRight then goes to page 1.
        Do("tap Play", "tap LevelsRight", "tap Back", "tap Play");
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 4).Where(i => Menu.AllLevelSelectPanels[i].activeSelf));

        Do("tap Back", "tap Shop", "tap BallsRight", "tap BallsRight", "tap Back", "tap Shop");
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 3).Where(i => Menu.AllBallSelectPanels[i].activeSelf));

        Do("tap BallsRight");
        Assert.True(Menu.AllBallSelectPanels[1].activeSelf);
    }

    [Fact]
    public void A_finished_rewarded_ad_gives_50_coins_and_shows_the_reward_for_5_seconds()
    {
        Do("tap Play", "tap Level1", "tap Pause", "tap Menu", "tap RewardedAd");
        Assert.Equal(50, Manager.GetTotalNumberOfCoins());
        Assert.Contains("image RewardCoin: coin", Output("show"));
        // The reward is still shown at 4.8 s and gone by 5.1 s, when the coin image is fully
        // transparent.
        Assert.Contains("text RewardText: +50", Output("wait 4.8", "show"));

        Assert.DoesNotContain("RewardText", Output("wait 0.3", "show"));
        Assert.Equal(0f, Menu.rewardAdCoinImage.color.a);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void A_rewarded_ad_not_finished_gives_nothing(ShowResult result)
    {
        // A skipped or failed ad must add no coins and leave the reward text transparent.
        Advertisement.result = result;
        Do("tap RewardedAd");

        Assert.Equal(0, Manager.GetTotalNumberOfCoins());
        Assert.Equal(0f, Menu.rewardText.color.a);
    }

    [Fact]
    public void Every_fourth_return_to_the_menu_shows_an_ad()
    {
        string[] visit = { "tap Play", "tap Level1", "tap Pause", "tap Menu" };
        // Three visits show no ad and the fourth shows exactly one, ending back in scene 0.
        Assert.DoesNotContain("Ad shown", Output(visit.Concat(visit).Concat(visit).ToArray()));
        Assert.Single(Regex.Matches(Output(visit), "Ad shown"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Every_tenth_finished_or_failed_level_shows_an_ad()
    {
        Do("tap Play", "tap Level1");
        // Each round spends the three lives through Reposition and then taps Reload; nine rounds
        // show no ad and the tenth does.
        string[] fail = Enumerable.Repeat(new[] { "down 0 319 329", "up 0", "wait 0.05", "tap Reposition" }, 3).SelectMany(a => a).Concat(new[] { "wait 0.05", "tap Reload" }).ToArray();
        for (int level = 1; level < 10; level++)
        {
            Assert.DoesNotContain("Ad shown", Output(fail));
        }
        Assert.Contains("Ad shown", Output(fail));
    }

    [Fact]
    public void The_menu_ball_shows_the_chosen_ball_and_plays_only_its_trail()
    {
        // With ball 3 saved, the menu ball must use sprite ball3, and Trail3 must be the only
        // trail playing.
        Save(0, 3);

        Assert.Equal("ball3", Named("MenuBall").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, Scenes.Balls).Where(i => Get<ParticleSystem>("Trail" + i).isPlaying));
    }
}
