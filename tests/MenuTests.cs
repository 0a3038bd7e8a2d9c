/*
 * Checks the menu and the bus shop. Each test opens the game with chosen PlayerPrefs, clicks named
 * buttons and asserts which panels are active, what labels read and what was saved. Shop tests
 * follow the index from Select_Bus, the buy and confirm panels, and the Score, player and Player
 * keys.
 */
using UnityEngine;
using Xunit;

// Jobs 1-7: the menu and the bus shop.
public class MenuTests : Game
{
    [Theory]
    [InlineData(0, 0, true)] // sound is forced on until a level has run once
    [InlineData(1, 0, false)]
    [InlineData(1, 1, true)]
    public void MenuOpensWithTheSavedScoreSoundAndLocks(int defaultsound, int sound, bool soundOn)
    {
        // With Unlock_Next_Level at 3, the first three level locks are hidden and the fourth is
        // shown.
        Open(("Score", 1234), ("Unlock_Next_Level", 3), ("defaultsound", defaultsound), ("Sound", sound));
        Assert.True(Showing("PlayPanel") && Showing("ScoreBox") && Showing("Background"));
        Assert.False(Showing("LevelSelection") || Showing("LoadingScreen") || Showing("PlayerSelection") || Showing("Back"));
        Assert.Equal("1234", Find("Score").GetComponent<UnityEngine.UI.Text>().text);
        // The SoundOn and SoundOff icons are always opposites of each other.
        Assert.Equal(soundOn, Showing("SoundOn"));
        Assert.Equal(!soundOn, Showing("SoundOff"));
        var locks = Get<Home_Script>().locks;
        Assert.False(locks[0].activeSelf || locks[1].activeSelf || locks[2].activeSelf);
        Assert.True(locks[3].activeSelf);
    }

    [Fact]
    public void MenuNavigatesBetweenPanelsAndPages()
    {
        Open();
        Run("click Play");
        Assert.True(Showing("L1TOL9") && Showing("Back"));
        Assert.False(Showing("L10TOL15") || Showing("ScoreBox") || Showing("PlayPanel"));
        Run("click NextPage");
        // NextPage swaps the page of levels 1 to 9 for the page of levels 10 to 15.
        Assert.True(Showing("Level10") && !Showing("Level1"));
        Run("click PrevPage", "click Back");
        Assert.True(Showing("PlayPanel") && Showing("ScoreBox") && !Showing("LevelSelection"));
        Run("click SelectPlayer");
        Assert.True(Showing("PlayerSelection"));
        Assert.False(Showing("PlayPanel") || Showing("Background"));
    }

    [Fact]
    public void SoundIconSwapsAndTheSavedSoundAndVolumeFollowIt()
    {
        Open();
        Run("click SoundOn", "wait 0.02");
        Assert.True(Showing("SoundOff") && !Showing("SoundOn"));
        // Turning sound off saves 0 and mutes the listener; turning it back on saves 1 and
        // restores volume 1.
        Assert.Equal((0, 0f), (Saved("Sound"), AudioListener.volume));
        Run("click SoundOff", "wait 0.02");
        Assert.True(Showing("SoundOn"));
        Assert.Equal((1, 1f), (Saved("Sound"), AudioListener.volume));
    }

    [Fact]
    public void LevelButtonLoadsTheLevelBehindTheLoadingScreenUnlessLocked()
    {
        Open();
        // On a fresh save, Level2 is still locked, so only the Level1 click starts loading.
        Run("click Play", "click Level2", "click Level1", "wait 0.06");
        Assert.Contains("Level2 is locked", output.ToString());
        Assert.Equal(0, Saved("Level"));
        Assert.True(Showing("LoadingScreen"));
        // Mid-load, the slider reads between 0.2 and 0.9, and the progress text is a two-digit
        // percentage.
        Assert.InRange(Find("Slider").GetComponent<UnityEngine.UI.Slider>().value, 0.2f, 0.9f);
        Assert.Matches("^[1-9][0-9]%$", Find("Progress").GetComponent<UnityEngine.UI.Text>().text);
        Run("wait 0.3");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void SavedUnlocksBeyondTheLocksOpenEveryLevel()
    {
        // An unlock count beyond the number of locks opens every level, and Level15 saves 14, one
        // less than the button number.
        Open(("Unlock_Next_Level", 40));
        Run("click Play", "click NextPage", "click Level15");
        Assert.Equal(14, Saved("Level"));
    }

    [Fact]
    public void ShopBrowsesBusesZeroToThreeShowingPriceLockAndBuy()
    {
        Open();
        var shop = Get<Select_Bus>();
        Run("click SelectPlayer", "click BusPrev", "wait 0.02");
        // BusPrev at bus 0 leaves the index at 0, and four BusNext clicks stop at 3.
        Assert.Equal(0, shop.index);
        Assert.True(Showing("Select") && !Showing("Buy") && !Showing("BusLock"));
        Run("click BusNext", "click BusNext", "click BusNext", "click BusNext", "wait 0.5");
        Assert.Equal(3, shop.index);
        Assert.True(Showing("Buy") && Showing("BusLock") && !Showing("Select"));
        Assert.Equal("6000", Find("Price").GetComponent<UnityEngine.UI.Text>().text);
        // Half a second lets the shop move toward bus 3, so its x is between -29 and -1.
        Assert.InRange(shop.transform.position.x, -29f, -1f);
    }

    [Fact]
    public void BuyingAsksToConfirmAndPaysOnlyWithEnoughCoins()
    {
        Open(("Score", 2500));
        // No closes the confirmation without buying.
        Run("click SelectPlayer", "click BusNext", "click Buy", "click No");
        Assert.False(Showing("AreYouSure"));
        Run("click Buy");
        PlayerPrefs.SetInt("Score", 100);
        Run("click Yes");
        // With 100 coins, Yes changes nothing, and bus 1 stays unowned.
        Assert.Equal((100, 0), (Saved("Score"), Saved("player1")));
        PlayerPrefs.SetInt("Score", 2500);
        Run("click Yes", "wait 0.02");
        // With 2500 coins, bus 1 costs 2000: 500 is left, and the bus is marked owned and
        // selected.
        Assert.Equal((500, 1, 1), (Saved("Score"), Saved("player1"), Saved("Player")));
        Assert.Equal("500", Find("Coins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Showing("Select") && !Showing("AreYouSure"));

        Run("click BusNext", "click Buy");
        // With 500 coins left, Buy on bus 2 shows NoMoney instead of the confirmation, and NoMoney
        // hides itself within 2.1 s.
        Assert.True(Showing("NoMoney") && !Showing("AreYouSure"));
        Run("wait 2.1");
        Assert.False(Showing("NoMoney"));
        Assert.Equal(500, Saved("Score"));
    }

    [Fact]
    public void SelectingAnOwnedBusSavesItAndReturnsToThePlayPanel()
    {
        // Bus 2 is already owned, so Select saves it without asking to buy.
        Open(("player2", 1));
        Run("click SelectPlayer", "click BusNext", "click BusNext", "wait 0.02", "click Select");
        Assert.Equal(2, Saved("Player"));
        Assert.True(Showing("PlayPanel") && Showing("Background") && !Showing("PlayerSelection"));
    }
}
