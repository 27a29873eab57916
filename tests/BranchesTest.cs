/*
 * Checks the less common paths of GameManager: failed registration, rejected renames, the medal
 * chosen by dungeon level, the one-time season wipe, saving an unchanged score, leaderboard ranks
 * past the end, enemy progression and upgrade limits. Each test drives the manager through its
 * public methods on the fresh game that GameTest builds. It then reads the results from PlayMaker
 * globals, UI widgets, the captured console log, or the server data through Data.
 */
using HutongGames.PlayMaker;
using PlayFab;
using PlayFab.ClientModels;
using Xunit;

// The branches and error paths the jobs rest on.
public class BranchesTest : GameTest
{
    [Fact]
    public void RegisterErrorsAreLoggedAndHideTheSavingScreen()
    {
        Register("alice12");
        // Each row holds a username, an email and the log text expected when registration fails;
        // the first row reuses the taken name, and the second reuses the email that Register
        // derived from that name.
        string[][] attempts =
        {
            new[] { "alice12", "other@example.com", "Username not available" },
            new[] { "carol1", "alice12@example.com", "email not available" },
        };
        foreach (string[] attempt in attempts)
        {
            // Clearing the captured log between rows stops the first row's message from satisfying
            // the second row's Contains.
            log.GetStringBuilder().Clear();
            // The saving screen is forced on first, so the assertion that the error path hides it
            // means something.
            manager.SavingScreen.SetActive(true);
            manager.RegisterUser(attempt[0], attempt[1]);
            Assert.Contains(attempt[2], log.ToString());
            Assert.False(manager.SavingScreen.activeSelf);
        }
    }

    [Fact]
    public void AnEmptyOrTakenNameLeavesTheOldNameInTheInput()
    {
        Register("alice12");
        Register("bob123");
        // An empty name and the name held by the other account are both expected to be rejected,
        // and the input goes back to the current player's name bob123 after the test overwrote it.
        foreach (string name in new[] { "", "alice12" })
        {
            manager.PlayerNameInput.value = name;
            manager.UpdateUserTitleName(name);
            Assert.Equal("bob123", manager.PlayerNameInput.value);
        }
    }

    [Fact]
    public void TheSeasonOneMedalFollowsTheDungeonLevel()
    {
        Register("alice12");
        // The pairs are dungeon level and expected medal: 0 gives Bronze, 11 gives Silver and 21
        // gives Gold, read from the Session1_Medal global after GetUserData reloads.
        foreach (string[] levelAndMedal in new[] { new[] { "0", "Bronze" }, new[] { "11", "Silver" }, new[] { "21", "Gold" } })
        {
            Save("dungeonLevel", levelAndMedal[0]);
            manager.GetUserData();
            Assert.Equal(levelAndMedal[1], FsmVariables.GlobalVariables.FindFsmString("Session1_Medal").Value);
        }
    }

    [Fact]
    public void OnlyAPlayerWithoutTheWipeMarkIsWiped()
    {
        // Registering through the client API skips RegisterUser, so no wipe mark is written; the
        // auth key is copied into PlayFabData by hand for the same reason.
        var request = new RegisterPlayFabUserRequest { Username = "season1", Password = "season1pass" };
        PlayFabClientAPI.RegisterPlayFabUser(request, result => { }, error => { });
        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        Save("slot1", "9");
        manager.GetUserData();
        // On the first load there is no Wipe_S1 mark, so slot1 is reset to 1 on the server and in
        // the global, and the mark is written.
        Assert.Equal("1", Data("slot1"));
        Assert.Equal("wiped", Data("Wipe_S1"));
        Assert.Equal(1, Int("Slot1").Value);

        // On the second load the mark is present, so the saved 9 survives both in the Slot1 global
        // and on the server.
        Save("slot1", "9");
        manager.GetUserData();
        Assert.Equal(9, Int("Slot1").Value);
        Assert.Equal("9", Data("slot1"));
    }

    [Fact]
    public void SavePlayerStateWritesNothingWhenTheScoreIsUnchanged()
    {
        Register("alice12");
        // The server score is changed behind the manager's back; if SavePlayerState wrote the
        // in-game score here, the 99 would be overwritten.
        Save("score", "99");
        manager.SavePlayerState();
        Assert.Equal("99", Data("score"));
    }

    [Fact]
    public void ARankBeyondTheBoardLoadsNothing()
    {
        Register("alice12");
        // Only one player is on the board, so rank 2 has no entry: the other player's name stays
        // empty and Slot1_Other stays 0.
        ReachLevel(4);
        manager.RefreshLeaderboard();
        manager.LoadSlotsConfigOtherPlayer(2);
        Assert.Equal("", manager.OtherPlayerName.text);
        Assert.Equal(0, Int("Slot1_Other").Value);
    }

    [Fact]
    public void PastLevelOneTheBeatenEnemyIsCrossedAndTheNextOneSet()
    {
        // Level 1 is run first so that level 2 has a previous enemy to cross out.
        Int("DungeonLevel").Value = 20;
        Int("Level").Value = 1;
        manager.RefreshEnemyStats();
        Int("Level").Value = 2;
        manager.RefreshEnemyStats();
        // At level 2, Enemy1 shows the cancel icon as beaten, and a Skeleton with 9 health becomes
        // the main enemy.
        Assert.Equal("ButtonIcons_Cancel", manager.Enemy1_Sprite.spriteName);
        Assert.Equal("Ogre", manager.Enemy3_Sprite.spriteName);
        Assert.Equal("Skeleton", manager.EnemyMain_Sprite.spriteName);
        Assert.Equal(9, Int("EnemyHealth").Value);

        // At level 5, Enemy4 is crossed out and an Alien with 18 health is set.
        Int("Level").Value = 5;
        manager.RefreshEnemyStats();
        Assert.Equal("ButtonIcons_Cancel", manager.Enemy4_Sprite.spriteName);
        Assert.Equal("Alien", manager.EnemyMain_Sprite.spriteName);
        Assert.Equal(18, Int("EnemyHealth").Value);
    }

    [Fact]
    public void AnUpgradeButtonIsDisabledAtItsLimit()
    {
        Register("alice12");
        // Starting MaxAttack at 14, one AddMaxAttack is expected to reach the limit and disable
        // only the attack button, while the health and turns buttons stay enabled.
        Int("MaxAttack").Value = 14;
        manager.AddMaxAttack();
        Assert.False(manager.statsUpgrade.MaxAttackButton.isEnabled);
        Assert.True(manager.statsUpgrade.MaxHealthButton.isEnabled);
        Assert.True(manager.statsUpgrade.MaxTurnsButton.isEnabled);
    }
}
