/*
 * Checks the game end to end by driving Example's Setup and Run, so every assertion reads the
 * static fields that Example's scene builder fills in. xUnit makes a new instance for each test,
 * and its constructor reloads the start menu and issues start, which reassigns those fields and
 * resets the level time. All timing runs in simulated frames of a sixtieth of a second, so waits
 * and taps give the same numbers on every run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Example;

// Each test starts the game through the example's scenes and frames.
public class GameTests
{
    public GameTests()
    {
        Setup();
        Run("start");
    }

    float Y => ship.transform.position.y;
    /// <summary>
    /// Euler angles run from 0 to 360, so a tilt that eases just past zero reads near 360; that is
    /// why the easing test accepts both ends.
    /// </summary>
    float Tilt => ship.transform.rotation.eulerAngles.z;

    [Fact]
    public void StartLoadsTheGameAtItsStart()
    {
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("0", counter.text);
        Assert.Equal(0, Y, 3);
    }

    [Fact]
    public void TapCountsSpawnsABubbleTiltsRisesToNoMoreThanTheStartAndGrowsTheSun()
    {
        Run("wait 5");
        float y = Y;
        Run("tap");
        Assert.Equal("1", counter.text);
        Assert.Equal(y - 2, GameObject.FindObjectsOfType<GameObject>().Single(g => g.name == "Bubble(Clone)").transform.position.y, 4);
        Assert.Equal(3, Tilt, 3);
        Assert.Equal(y + 0.02f, Y, 4);
        Assert.Equal(1.01f, sun.transform.localScale.x, 4);
        Run("tap 5");
        Assert.Equal(0f, Y);
    }

    [Fact]
    public void ShipSinksFasterOverTimeWithFallingPitchAndTheTiltEasesBack()
    {
        Run("wait 5");
        float firstDrop = -Y;
        Run("wait 5");
        Assert.True(-Y - firstDrop > 2 * firstDrop);
        mixer.GetFloat("Pitch", out var pitch);
        // Pitch is linear in depth: at the sunk depth of -1.08 this gives 1 - 0.3 = 0.7, the value
        // the game-over test expects.
        Assert.Equal(1 + Y / 1.08f * 0.3f, pitch, 4);
        Run("tap");
        Run("wait 0.04");
        Assert.Equal(3, Tilt, 3);
        Run("wait 3");
        Assert.True(Tilt < 0.5f || Tilt > 359.5f);
    }

    [Theory]
    [InlineData(7, 1)]
    [InlineData(6, 0)]
    public void SplashOnlyOnceTheBowWasAbove20Degrees(int taps, int splashes)
    {
        Run($"tap {taps}");
        // The trailing comma keeps "splashes 1" from matching a larger count that begins with the
        // same digit.
        Assert.Contains($"splashes {splashes},", Run("wait 1"));
    }

    [Fact]
    public void SinkingToSunkenYEndsTheGameAndLocksTaps()
    {
        Run("wait 40");
        Assert.True(gameOver.GetBool("GameOver"));
        mixer.GetFloat("Pitch", out var pitch);
        Assert.Equal(0.7f, pitch, 4);
        Run("tap");
        Assert.Equal("0", counter.text);
        Assert.Equal(-1.08f, Y, 4);
    }

    [Fact]
    public void RestartReloadsTheGame()
    {
        Run("tap 3");
        Run("wait 10");
        var old = GameManager.instance;
        Run("restart");
        Assert.True(GameManager.instance != null && GameManager.instance != old);
        Assert.Equal("0", counter.text);
        Assert.Equal(0, Y, 3);
        Assert.True(Time.timeSinceLevelLoad < 0.1f);
    }

    [Fact]
    public void OpeningTheMenuShowsThreeUpgradesFromTheData()
    {
        Assert.EndsWith("menu button False, items: Tugboat 10, Float 20, Shanty 30", Run("upgrades"));
        Assert.True(upgradeRegion.GetBool("UpgradeRegionOn"));
    }

    [Fact]
    public void ClosingTheMenuRemovesItsItems()
    {
        Run("upgrades");
        Run("close");
        Assert.True(upgradeRegion.GetBool("UpgradeRegionOff") && button.activeSelf);
        Run("upgrades");
        Assert.Equal(3, items.transform.Cast<Transform>().Count());
    }

    [Fact]
    public void BuyingTakesMoreTapsThanThePriceAndOnlyAShipSwapsTheSprite()
    {
        Run("tap 10");
        Run("upgrades");
        Run("buy 1");
        // Ten taps do not buy the price-10 Tugboat, so the counter stays 10; 21 more make 31,
        // Float at 20 leaves 11, and then Tugboat leaves 1 and swaps the sprite.
        Assert.Equal("10", counter.text);
        Run("tap 21");
        Run("buy 2");
        Assert.Equal("11", counter.text);
        Assert.Equal("Rowboat", shipGfx.sprite.name);
        Run("buy 1");
        Assert.Equal("1", counter.text);
        Assert.Equal("Tugboat", shipGfx.sprite.name);
    }

    [Fact]
    public void ASecondGameManagerDestroysItself()
    {
        var first = GameManager.instance;
        Assert.True(new GameObject().AddComponent<GameManager>() == null);
        Assert.Same(first, GameManager.instance);
    }
}
