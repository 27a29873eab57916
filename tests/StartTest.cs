/*
 * Checks the state Awake leaves: the title id taken from the environment, the menu buttons and
 * name input locked until login, and AddHealth capped at MaxHealth.
 */
using PlayFab;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void AwakeBindsTheGlobalsLoadsTheTitleAndLocksTheMenu()
    {
        Assert.Equal("7E57", PlayFabData.TitleId);
        Assert.False(manager.EnterDungeonButton.isEnabled);
        Assert.False(manager.MerchantButton.isEnabled);
        Assert.False(manager.ShopButton.isEnabled);
        Assert.False(manager.HelpButton.isEnabled);
        Assert.False(manager.LeaderButton.isEnabled);
        Assert.False(manager.PlayerNameInput.enabled);

        Int("MaxHealth").Value = 5;
        manager.AddHealth(9);
        Assert.Equal(5, Int("Health").Value);
    }
}
