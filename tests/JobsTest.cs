/*
 * Tests each main job of GameManager on its success path: registering and device login, gold,
 * score, stats, wheel slots, other players' wheels, dungeon progress, the leaderboard, renaming,
 * resolving the stake and setting up enemies. Tests call the public methods as the UI and FSMs
 * would. They then check PlayMaker globals, the state of UI widgets, the server data read through
 * Data, and the FSM events written to the captured log.
 */
using System;
using HutongGames.PlayMaker;
using Xunit;

// One test a job of GameManager, through its public methods as the buttons and FSMs call them.
public class JobsTest : GameTest
{
    [Fact]
    public void RegisterMakesTheAccountWipesTheSlotsAndOpensTheDungeonSelect()
    {
        // Gold is set before registering so that the reset to 0 can be seen.
        Int("Gold").Value = 9;
        Register("alice12");

        Assert.Equal(0, Int("Gold").Value);
        // This is the new player's wheel layout: slots 5 and 6 are 4, slots 7 to 10 are 7, and the
        // rest are 1; slot5 is also saved on the server as 4.
        Assert.Equal("1,1,1,1,4,4,7,7,7,7,1,1", Slots(""));
        Assert.Equal("wiped", Data("Wipe_S1"));
        Assert.Equal("4", Data("slot5"));
        Assert.False(manager.LoginUI.activeSelf);
        Assert.False(manager.RegisterUI.activeSelf);
        Assert.True(manager.DungeonSelectUI.activeSelf);
        Assert.True(manager.EnterDungeonButton.isEnabled);
        Assert.True(manager.PlayerNameInput.enabled);
        Assert.Equal("alice12", manager.PlayerNameLeaderboard.text);
        Assert.Equal("0", manager.PlayerScoreLeaderboard.text);
        // A lone registered player takes position 1 with score 0.
        Assert.Equal("1.", manager.PlayerPositionLeaderboard.text);

        // The password is not made from the user name, so a short name registers too.
        Register("dan");
        Assert.Equal("dan", manager.PlayerNameLeaderboard.text);
    }

    [Fact]
    public void LoginByDeviceNeedsAnIdAndFindsTheSameAccountAgain()
    {
        // With ANDROID_ID unset, device login fails with InvalidParams and the saving screen is
        // hidden.
        manager.LoginUser("");
        Assert.Contains("Got an error: InvalidParams", log.ToString());
        Assert.False(manager.SavingScreen.activeSelf);

        Environment.SetEnvironmentVariable("ANDROID_ID", "device-1");
        manager.LoginUser("");
        string playFabId = manager.PlayerNameLeaderboard.text;
        // The name shown is the PlayFab id, sixteen uppercase hex digits; a new device account
        // gets the wipe mark just as a registered one does.
        Assert.Matches("^[0-9A-F]{16}$", playFabId);
        Assert.Equal("wiped", Data("Wipe_S1"));
        // The gold added here must come back on the next login, which proves the same account was
        // found.
        manager.AddGold(4);

        manager.LoginUser("");
        Assert.Equal(playFabId, manager.PlayerNameLeaderboard.text);
        Assert.Equal(4, Int("Gold").Value);
        Assert.False(manager.SavingScreen.activeSelf);
    }

    [Fact]
    public void GoldMovesOnTheServerAndInTheGlobalTogether()
    {
        Register("alice12");
        manager.AddGold(10);
        manager.SubGold(3);
        Assert.Equal(7, Int("Gold").Value);

        // Zeroing the global before GetGold proves that the 7 is read back from the server.
        Int("Gold").Value = 0;
        manager.GetGold();
        Assert.Equal(7, Int("Gold").Value);
    }

    [Fact]
    public void ScoreIsSavedWhenAddedAndOnDestroy()
    {
        Register("alice12");
        manager.AddScore(3);
        Assert.Equal("3", Data("score"));

        // onDestroy is expected to save the Score global even without an AddScore.
        Int("Score").Value = 5;
        manager.onDestroy();
        Assert.Equal("5", Data("score"));
    }

    [Fact]
    public void PlayerDataLoadsSavedStatsOrTheNewPlayerOnes()
    {
        Register("alice12");
        // After registering with no saved stats, the log holds an Ad: line and the new-player
        // defaults are 10 health, 2 attack and 5 turns.
        Assert.Contains("Ad:", log.ToString());
        Assert.Equal(10, Int("MaxHealth").Value);
        Assert.Equal(2, Int("MaxAttack").Value);
        Assert.Equal(5, Int("TurnsMax").Value);

        // The saved keys map to globals: score to Score, maxHealth to both MaxHealth and Health,
        // maxAttack to MaxAttack and AttackInStake, maxTurns to TurnsMax, and dungeonLevel_s2 to
        // MaxDungeonLevel_2.
        Save("score", "12");
        Save("numberOfPacksBought", "2");
        Save("maxHealth", "20");
        Save("maxAttack", "6");
        Save("maxTurns", "8");
        Save("dungeonLevel_s2", "9");
        manager.GetUserData();
        Assert.Equal(12, Int("Score").Value);
        Assert.Equal(2, Int("NumberOfPacksBought").Value);
        Assert.Equal(20, Int("MaxHealth").Value);
        Assert.Equal(20, Int("Health").Value);
        Assert.Equal(6, Int("MaxAttack").Value);
        Assert.Equal(6, Int("AttackInStake").Value);
        Assert.Equal(8, Int("TurnsMax").Value);
        Assert.Equal(9, Int("MaxDungeonLevel_2").Value);
    }

    [Fact]
    public void AStatUpgradeIsSavedAndRefillsHealth()
    {
        Register("alice12");
        // Health starts at 1 so the refill shows: after AddMaxHealth it equals the new maximum.
        // Each upgrade adds 1 to its default: 10 to 11, 2 to 3 and 5 to 6.
        Int("Health").Value = 1;
        manager.AddMaxHealth();
        manager.AddMaxAttack();
        manager.AddMaxTurns();

        Assert.Equal("11", Data("maxHealth"));
        Assert.Equal("3", Data("maxAttack"));
        Assert.Equal("6", Data("maxTurns"));
        Assert.Equal(11, Int("Health").Value);
        Assert.True(manager.statsUpgrade.MaxHealthButton.isEnabled);
    }

    [Fact]
    public void WheelSlotsAreSavedAndLoadedBack()
    {
        Register("alice12");
        SaveSlots();
        // Zeroing the globals means the values 11 to 22 seen after LoadSlotsConfig must come from
        // the server.
        for (int i = 1; i <= 12; i++)
            Int("Slot" + i).Value = 0;

        // The log is cleared so that any LoadSlots event found afterwards comes from
        // LoadSlotsConfig.
        log.GetStringBuilder().Clear();
        manager.LoadSlotsConfig();
        Assert.Equal("11,12,13,14,15,16,17,18,19,20,21,22", Slots(""));
        Assert.Contains("FSM WheelManager gets event LoadSlots", log.ToString());
    }

    [Fact]
    public void AnotherPlayersWheelAndMedalLoadByRank()
    {
        Register("alice12");
        SaveSlots();
        // alice12's medal is saved directly as Silver; bob123 gets no saved medal.
        Save("Session1_Medal", "Silver");
        // Levels 7 and 3 put alice12 at rank 1 and bob123 at rank 2.
        ReachLevel(7);
        Register("bob123");
        ReachLevel(3);

        // RefreshLeaderboard runs first, because LoadSlotsConfigOtherPlayer takes a rank counted
        // from 1 into the board it loaded.
        manager.RefreshLeaderboard();
        manager.LoadSlotsConfigOtherPlayer(1);
        Assert.Equal("alice12", manager.OtherPlayerName.text);
        Assert.Equal("11,12,13,14,15,16,17,18,19,20,21,22", Slots("_Other"));
        Assert.Equal("Medal_Silver", manager.OtherMedal_Sprite.spriteName);
        Assert.True(manager.OtherMedal_Sprite.gameObject.activeSelf);
        Assert.Contains("FSM WheelManagerOther gets event LoadSlots", log.ToString());

        manager.LoadSlotsConfigOtherPlayer(2);
        Assert.Equal("bob123", manager.OtherPlayerName.text);
        Assert.False(manager.OtherMedal_Sprite.gameObject.activeSelf);
        // At rank 2 the medal and the Session1 description are both hidden.
        Assert.False(manager.Session1_desc.gameObject.activeSelf);
    }

    [Fact]
    public void DungeonProgressIsSavedAsDataAndAsTheLeaderboardStatistic()
    {
        Register("alice12");
        ReachLevel(7);
        // ReachLevel stores MaxDungeonLevel_2 as dungeonLevel_s2 and as the statistic that the
        // player's score row then shows.
        Assert.Equal("7", Data("dungeonLevel_s2"));

        manager.GetMyPositionInLeaderboard();
        Assert.Equal("7", manager.PlayerScoreLeaderboard.text);
    }

    [Fact]
    public void TheLeaderboardListsTheBestFirstAndMyOwnRow()
    {
        Register("alice12");
        ReachLevel(3);
        Register("bob123");
        ReachLevel(8);
        // carol1, with no level, is the logged-in player. The list shows only the two players with
        // a score, best first, each name and value followed by a newline. carol1's own row reads
        // score 0 at position 3.
        Register("carol1");

        manager.RefreshLeaderboard();
        Assert.Equal("bob123\nalice12\n", manager.leaderboardsName.text);
        Assert.Equal("8\n3\n", manager.leaderboardsPoints.text);
        Assert.Equal("carol1", manager.PlayerNameLeaderboard.text);
        Assert.Equal("0", manager.PlayerScoreLeaderboard.text);
        Assert.Equal("3.", manager.PlayerPositionLeaderboard.text);
    }

    [Fact]
    public void RenameChangesTheDisplayName()
    {
        Register("alice12");
        // A rename updates the PlayerName global, the input, and the name the leaderboard shows
        // later.
        manager.UpdateUserTitleName("alicia");
        Assert.Equal("alicia", FsmVariables.GlobalVariables.FindFsmString("PlayerName").Value);
        Assert.Equal("alicia", manager.PlayerNameInput.value);

        manager.GetMyPositionInLeaderboard();
        Assert.Equal("alicia", manager.PlayerNameLeaderboard.text);
    }

    [Fact]
    public void TheStakeHealsUpToMaxHealthAndHitsTheEnemy()
    {
        // Healing is capped: 8 + 5 = 13 is clamped to MaxHealth 10. The enemy's 6 health minus
        // attack 2 leaves 4, the lottery flag is cleared, and the Enemy FSM gets the event.
        Int("MaxHealth").Value = 10;
        Int("Health").Value = 8;
        Int("HealthInStake").Value = 5;
        Int("AttackInStake").Value = 2;
        Int("EnemyHealth").Value = 6;
        FsmVariables.GlobalVariables.FindFsmBool("LoteryInProgress").Value = true;

        manager.TakeStake();
        Assert.Equal(10, Int("Health").Value);
        Assert.Equal(4, Int("EnemyHealth").Value);
        Assert.False(FsmVariables.GlobalVariables.FindFsmBool("LoteryInProgress").Value);
        Assert.Contains("FSM Enemy gets event EnemyAttacked", log.ToString());

        // Below the cap AddHealth just adds: 2 + 3 = 5.
        Int("Health").Value = 2;
        manager.AddHealth(3);
        Assert.Equal(5, Int("Health").Value);
    }

    [Fact]
    public void TheEnemiesOfADungeonLevelAreSetUp()
    {
        // Dungeon level 13 is expected to give four enemies with Enemy5 hidden, the first a Slime
        // with 6 health, 2 damage and 4 treasure.
        Int("DungeonLevel").Value = 13;
        Int("Level").Value = 1;
        manager.RefreshEnemyStats();

        Assert.Equal(4, Int("MaxLevel").Value);
        Assert.True(manager.Enemy4_Sprite.gameObject.activeSelf);
        Assert.False(manager.Enemy5_Sprite.gameObject.activeSelf);
        Assert.Equal("Slime,Slime,Ogre,Spectre", string.Join(",", manager.Enemy1_Sprite.spriteName, manager.Enemy2_Sprite.spriteName,
            manager.Enemy3_Sprite.spriteName, manager.Enemy4_Sprite.spriteName));
        Assert.Equal("Slime", manager.EnemyMain_Sprite.spriteName);
        Assert.Equal(6, Int("EnemyHealth").Value);
        Assert.Equal(6, Int("MaxEnemyHealth").Value);
        Assert.Equal(2, Int("EnemyDmg").Value);
        Assert.Equal(4, Int("EnemyTreasure").Value);
    }
}
