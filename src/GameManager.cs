/*
 * Syncs player progress with PlayFab and sets up dungeon enemies through PlayMaker global
 * variables. Awake caches the global variable handles by name and disables the menu buttons. A
 * register or login callback then calls GetGold and GetUserData. LoadPlayerData either resets to a
 * starting slot layout or applies the saved slots, and LoadDungeonLevel then enables the buttons
 * again. Each save writes selected values to PlayFab user data as strings and shows SavingScreen
 * while the request runs; OnPlayFabError hides it on failure. RefreshEnemyStats maps the dungeon
 * level to an enemy roster, and SetupEnemies and SetEnemy write the current enemy's stats into the
 * shared globals.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using System;

/// <summary>
/// Scene-level manager; other scripts reach it through the static instance property instead of
/// holding a reference.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Enabled only once SetupEnemies has assigned the icon sprites on level 1.
    /// </summary>
    public UIGrid enemyIcons_UIGrid;

    /// <summary>
    /// Told through MaxUpgradeSaved once a stats save succeeds.
    /// </summary>
    public StatsUpgrade_Buttons statsUpgrade;

    /// <summary>
    /// Starting stats, used only when the server user data has no value under the matching key.
    /// </summary>
    public int NewPlayer_MaxHealth;
    public int NewPlayer_Attack;
    public int NewPlayer_Turns;
    public int Player_MaxHealth_Limit;
    public int Player_MaxAttack_Limit;
    public int Player_MaxTurns_Limit;

    public UIButton LeaderButton;
    public UIButton HelpButton;

    /// <summary>
    /// Rebuilt by ConstructLeaderboard and keyed by display name, or by PlayFabId when the name is
    /// null. Dictionary.Add throws if two entries produce the same key.
    /// </summary>
    Dictionary<string, uint> LeaderboardHighScores = new Dictionary<string, uint>();
    /// <summary>
    /// Keyed by 1-based leaderboard position, so key 1 is the top entry; LoadSlotsConfigOtherPlayer
    /// looks players up here by rank.
    /// </summary>
    Dictionary<int, string> LeaderboardPlayfabIDs = new Dictionary<int, string>();
    /// <summary>
    /// Same 1-based keys as LeaderboardPlayfabIDs, but the value stays null when the entry has no
    /// display name.
    /// </summary>
    Dictionary<int, string> LeaderboardNames = new Dictionary<int, string>();
    /// <summary>
    /// Holds the requested display name until OnChangeUserName confirms it; on error the input is
    /// reset from playerName instead.
    /// </summary>
    string tempName;

    #region FSM Variables
    /// <summary>
    /// Handles to the globals "Slot1" to "Slot12". Their values are stored in user data under the
    /// keys "slot1" to "slot12" and read back from them.
    /// </summary>
    FsmInt slot1;
    FsmInt slot2;
    FsmInt slot3;
    FsmInt slot4;
    FsmInt slot5;
    FsmInt slot6;
    FsmInt slot7;
    FsmInt slot8;
    FsmInt slot9;
    FsmInt slot10;
    FsmInt slot11;
    FsmInt slot12;
    /// <summary>
    /// Filled only from another player's user data, so viewing a leaderboard entry never touches
    /// the player's own slots.
    /// </summary>
    FsmInt slot1_Other;
    FsmInt slot2_Other;
    FsmInt slot3_Other;
    FsmInt slot4_Other;
    FsmInt slot5_Other;
    FsmInt slot6_Other;
    FsmInt slot7_Other;
    FsmInt slot8_Other;
    FsmInt slot9_Other;
    FsmInt slot10_Other;
    FsmInt slot11_Other;
    FsmInt slot12_Other;
    /// <summary>
    /// Set by every PlayFab failure; nothing in this class reads it or clears it.
    /// </summary>
    bool returnedError;

    FsmInt numberOfPacksBought;
    FsmInt gold;
    FsmInt score;
    FsmInt health;
    FsmInt maxHealth;
    FsmInt maxAttack;
    FsmInt maxTurns;
    FsmInt enemyMaxHealth;
    FsmInt enemyHealth;
    FsmInt enemyAttack;
    FsmInt enemyTreasure;
    FsmInt goldStakeAmount;
    FsmInt attackStakeAmount;
    FsmInt healthStakeAmount;
    FsmInt level;
    FsmInt maxLevel;
    /// <summary>
    /// Bound to "MaxDungeonLevel_2" and stored under "dungeonLevel_s2". dungeonMaxLevel_S1 below is
    /// bound to "MaxDungeonLevel" and loaded from "dungeonLevel".
    /// </summary>
    FsmInt dungeonMaxLevel;
    FsmInt dungeonMaxLevel_S1;
    FsmInt dungeonLevel;
    FsmString playerName;
    FsmString session1_medal;
    FsmString session1_medal_other;
    FsmBool loteryInProgress;
    #endregion

    /// <summary>
    /// Last score known to be on the server; SavePlayerState sends nothing while score equals it.
    /// </summary>
    int scoreOld;

    public UILabel Session1_desc;
    public UISprite OtherMedal_Sprite;
    public UIInput PlayerNameInput;
    public GameObject SavingScreen;
    public PlayMakerFSM WheelManager;
    public PlayMakerFSM WheelManagerOther;
    public UILabel leaderboardsName;
    public UILabel leaderboardsPoints;
    public GameObject RegisterUI;
    public GameObject LoginUI;
    public GameObject DungeonSelectUI;
    public UIButton MerchantButton;
    public UIButton ShopButton;
    public UIButton EnterDungeonButton;
    public UIButton LeaderboardsButton;
    public UILabel PlayerNameLeaderboard;
    public UILabel PlayerPositionLeaderboard;
    public UILabel PlayerScoreLeaderboard;
    public UILabel OtherPlayerName;
    public UISprite EnemyMain_Sprite;
    public UISprite Enemy1_Sprite;
    public UISprite Enemy2_Sprite;
    public UISprite Enemy3_Sprite;
    public UISprite Enemy4_Sprite;
    public UISprite Enemy5_Sprite;
    public GameObject WheelDisk;
    public PlayMakerFSM Enemy;
    static GameManager _instance;
    /// <summary>
    /// Lazy lookup: the first access with nothing cached searches the scene with FindObjectOfType,
    /// and later calls reuse the result. It returns null if no GameManager exists.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every other method goes through these handles, so this lookup must run before any of them. A
    /// name that does not match a PlayMaker global leaves its field without a usable variable.
    /// </summary>
    void Awake()
    {
        slot1 = FsmVariables.GlobalVariables.FindFsmInt("Slot1");
        slot2 = FsmVariables.GlobalVariables.FindFsmInt("Slot2");
        slot3 = FsmVariables.GlobalVariables.FindFsmInt("Slot3");
        slot4 = FsmVariables.GlobalVariables.FindFsmInt("Slot4");
        slot5 = FsmVariables.GlobalVariables.FindFsmInt("Slot5");
        slot6 = FsmVariables.GlobalVariables.FindFsmInt("Slot6");
        slot7 = FsmVariables.GlobalVariables.FindFsmInt("Slot7");
        slot8 = FsmVariables.GlobalVariables.FindFsmInt("Slot8");
        slot9 = FsmVariables.GlobalVariables.FindFsmInt("Slot9");
        slot10 = FsmVariables.GlobalVariables.FindFsmInt("Slot10");
        slot11 = FsmVariables.GlobalVariables.FindFsmInt("Slot11");
        slot12 = FsmVariables.GlobalVariables.FindFsmInt("Slot12");

        slot1_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot1_Other");
        slot2_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot2_Other");
        slot3_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot3_Other");
        slot4_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot4_Other");
        slot5_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot5_Other");
        slot6_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot6_Other");
        slot7_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot7_Other");
        slot8_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot8_Other");
        slot9_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot9_Other");
        slot10_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot10_Other");
        slot11_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot11_Other");
        slot12_Other = FsmVariables.GlobalVariables.FindFsmInt("Slot12_Other");

        session1_medal = FsmVariables.GlobalVariables.FindFsmString("Session1_Medal");
        session1_medal_other = FsmVariables.GlobalVariables.FindFsmString("Session1_Medal_Other");
        numberOfPacksBought = FsmVariables.GlobalVariables.FindFsmInt("NumberOfPacksBought");
        playerName = FsmVariables.GlobalVariables.FindFsmString("PlayerName");
        level = FsmVariables.GlobalVariables.FindFsmInt("Level");
        maxLevel = FsmVariables.GlobalVariables.FindFsmInt("MaxLevel");
        dungeonMaxLevel_S1 = FsmVariables.GlobalVariables.FindFsmInt("MaxDungeonLevel");
        dungeonMaxLevel = FsmVariables.GlobalVariables.FindFsmInt("MaxDungeonLevel_2");
        dungeonLevel = FsmVariables.GlobalVariables.FindFsmInt("DungeonLevel");
        gold = FsmVariables.GlobalVariables.FindFsmInt("Gold");
        score = FsmVariables.GlobalVariables.FindFsmInt("Score");
        health = FsmVariables.GlobalVariables.FindFsmInt("Health");
        maxHealth = FsmVariables.GlobalVariables.FindFsmInt("MaxHealth");
        maxAttack = FsmVariables.GlobalVariables.FindFsmInt("MaxAttack");
        maxTurns = FsmVariables.GlobalVariables.FindFsmInt("TurnsMax");
        enemyHealth = FsmVariables.GlobalVariables.FindFsmInt("EnemyHealth");
        enemyMaxHealth = FsmVariables.GlobalVariables.FindFsmInt("MaxEnemyHealth");
        enemyAttack = FsmVariables.GlobalVariables.FindFsmInt("EnemyDmg");
        enemyTreasure = FsmVariables.GlobalVariables.FindFsmInt("EnemyTreasure");
        goldStakeAmount = FsmVariables.GlobalVariables.FindFsmInt("GoldInStake");
        attackStakeAmount = FsmVariables.GlobalVariables.FindFsmInt("AttackInStake");
        healthStakeAmount = FsmVariables.GlobalVariables.FindFsmInt("HealthInStake");
        loteryInProgress = FsmVariables.GlobalVariables.FindFsmBool("LoteryInProgress");

        // Called before any request builder reads PlayFabData.TitleId; RegisterUser calls it
        // again.
        PlayFabData.LoadData();

        // The menu stays locked until LoadDungeonLevel runs at the end of a successful slot load.
        EnterDungeonButton.isEnabled = false;
        MerchantButton.isEnabled = false;
        ShopButton.isEnabled = false;
        HelpButton.isEnabled = false;
        LeaderButton.isEnabled = false;
        // Disabling the component blocks name edits until the player's name has come back from the
        // leaderboard.
        PlayerNameInput.enabled = false;
    }


    #region Playfab MessageReceivers

    /// <summary>
    /// Registers an account with the given username and email. The password is a new GUID in "N"
    /// format, which gives 32 hex digits with no hyphens.
    /// </summary>
    public void RegisterUser(string userName, string email)
    {
        PlayFabData.LoadData();

        var request = new RegisterPlayFabUserRequest();

        request.TitleId = PlayFabData.TitleId;
        request.Username = userName;
        request.Password = Guid.NewGuid().ToString("N");
        request.Email = email;
        Debug.Log("TitleId : " + request.TitleId);
        PlayFabClientAPI.RegisterPlayFabUser(request, OnRegisterResult, OnPlayFabError);
    }

    /// <summary>
    /// After registration the display name is set to the username and AuthKey is stored. The
    /// account is then reset with SetupWipe and user data is fetched. The requests are sent back to
    /// back, so their callbacks can arrive in any order.
    /// </summary>
    public void OnRegisterResult(RegisterPlayFabUserResult result)
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = result.Username }, NameUpdated, OnPlayFabError);
        // The save and load methods only send requests while PlayFabData.AuthKey is not null, so
        // this copy is what turns them on.
        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        GetGold();
        SetupWipe();
        GetUserData();
        HideLoginStuff();
    }

    /// <summary>
    /// Logs in with the Android secure ID read through JNI: the current activity, then its
    /// ContentResolver, then Settings.Secure.getString with "android_id". These Java calls need the
    /// Android player.
    /// </summary>
    public void LoginUser(string userName)
    {
        AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject ContentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass secureSettings = new AndroidJavaClass("android.provider.Settings$Secure");
        string deviceID = secureSettings.CallStatic<string>("getString", ContentResolver, "android_id");

        var request = new LoginWithAndroidDeviceIDRequest();
        request.TitleId = PlayFabData.TitleId;
        // With CreateAccount set, the first login from a device creates its account, so this path
        // never needs RegisterUser.
        request.CreateAccount = true;
        request.AndroidDeviceId = deviceID;

        Debug.Log("Logging User .....B");
        // The screen stays up until OnLoginResultAndroid hides it or OnPlayFabError runs.
        SavingScreen.SetActive(true);
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginResultAndroid, OnPlayFabError);
    }

    /// <summary>
    /// The three login callbacks share one body: restore the time scale, store the auth key, then
    /// start the gold and user-data fetches.
    /// </summary>
    public void OnLoginResultAndroid(LoginResult result)
    {
        // Sets timeScale back to normal speed in case gameplay time was paused.
        Time.timeScale = 1.0f;

        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        GetGold();
        GetUserData();
        Debug.Log("User Logged .....B");

        SavingScreen.SetActive(false);
    }

    public void OnLoginResultiOS(LoginResult result)
    {
        Time.timeScale = 1.0f;

        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        GetGold();
        GetUserData();
        Debug.Log("User Logged .....B");

        SavingScreen.SetActive(false);
    }

    public void OnLoginResult(LoginResult result)
    {
        Time.timeScale = 1.0f;

        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        GetGold();
        GetUserData();
        Debug.Log("User Logged .....B");

        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Changes the local gold at once without waiting for the server. A failed request only reaches
    /// OnPlayFabError, which does not undo the local change.
    /// </summary>
    public void AddGold(int amount)
    {
        PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { Amount = amount, VirtualCurrency = "GLD" }, OnVirtualCurrencyAdd, OnPlayFabError);
        gold.Value += amount;
    }

    void OnVirtualCurrencyAdd(ModifyUserVirtualCurrencyResult result)
    {
    }

    /// <summary>
    /// Mirror of AddGold: the server is asked to subtract, and the local value drops right away
    /// whatever the outcome.
    /// </summary>
    public void SubGold(int amount)
    {
        PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest { Amount = amount, VirtualCurrency = "GLD" }, OnVirtualCurrencySub, OnPlayFabError);
        gold.Value -= amount;
    }

    void OnVirtualCurrencySub(ModifyUserVirtualCurrencyResult result)
    {
    }

    /// <summary>
    /// SavePlayerState sends right away because score now differs from scoreOld. An amount of 0
    /// sends nothing.
    /// </summary>
    public void AddScore(int amount)
    {
        score.Value += amount;

        SavePlayerState();
    }

    /// <summary>
    /// The currency balance comes from the inventory call, which returns virtual currencies
    /// together with items.
    /// </summary>
    public void GetGold()
    {
        GetUserInventoryRequest request = new GetUserInventoryRequest();

        Debug.Log("Getting diamonds.....C");
        SavingScreen.SetActive(true);

        PlayFabClientAPI.GetUserInventory(request, OnGetGoldResult, OnPlayFabError);
    }

    private void OnGetGoldResult(GetUserInventoryResult result)
    {
        // Indexing the VirtualCurrency dictionary throws KeyNotFoundException if the "GLD"
        // currency is missing.
        gold.Value = result.VirtualCurrency["GLD"];

        Debug.Log("Diamonds retrieved.....C");
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Puts the fixed starting values into all twelve slots and sets score to 0. It then saves them
    /// with the wipe marker, and that save's callback reloads the slots.
    /// </summary>
    public void SetupWipe()
    {
        slot1.Value = 1;
        slot2.Value = 1;
        slot3.Value = 1;
        slot4.Value = 1;
        slot5.Value = 4;
        slot6.Value = 4;
        slot7.Value = 7;
        slot8.Value = 7;
        slot9.Value = 7;
        slot10.Value = 7;
        slot11.Value = 1;
        slot12.Value = 1;
        score.Value = 0;

        SaveSlotsConfigForWipe();
    }

    public void GetUserData()
    {
        ChartboostAdManager cbAdMan = (ChartboostAdManager)GameObject.Find("@Chartboost").GetComponent("ChartboostAdManager");
        cbAdMan.ShowAd();
        var request = new GetUserDataRequest();

        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Getting User data....D");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.GetUserData(request, LoadPlayerData, OnPlayFabError);
        }

        // Starts a repeating save every 10 seconds, first run after 10 seconds, whether or not the
        // request above was sent. Each call adds one more schedule.
        InvokeRepeating("SavePlayerState", 10.0f, 10.0f);
    }

    /// <summary>
    /// Applies the loaded values key by key. int.Parse throws FormatException on a non-numeric
    /// value. A missing score becomes 0; missing stats fall back to the NewPlayer_ fields.
    /// </summary>
    private void LoadPlayerData(GetUserDataResult result)
    {
        Debug.Log("User data loaded....D");
        if (result.Data.ContainsKey("score"))
        {
            score.Value = int.Parse(result.Data["score"].Value);
        }
        else
            score.Value = 0;

        // Marks the loaded score as already saved so the 10-second timer does not send it straight
        // back.
        scoreOld = score.Value;

        if (result.Data.ContainsKey("numberOfPacksBought"))
        {
            // No default here: a missing key leaves the global at its current value.
            numberOfPacksBought.Value = int.Parse(result.Data["numberOfPacksBought"].Value);
        }

        if (result.Data.ContainsKey("maxHealth"))
        {
            maxHealth.Value = int.Parse(result.Data["maxHealth"].Value);
            // Health is refilled only when a stored max is found; a new player keeps whatever
            // health the global already holds.
            health.Value = maxHealth.Value;
        }
        else
        {
            maxHealth.Value = NewPlayer_MaxHealth;
        }

        if (result.Data.ContainsKey("maxAttack"))
        {
            maxAttack.Value = int.Parse(result.Data["maxAttack"].Value);
            // attackStakeAmount follows maxAttack here and in AddMaxAttack, and TakeStake uses it
            // as the damage dealt.
            attackStakeAmount.Value = maxAttack.Value;
        }
        else
        {
            maxAttack.Value = NewPlayer_Attack;
        }

        if (result.Data.ContainsKey("maxTurns"))
        {
            maxTurns.Value = int.Parse(result.Data["maxTurns"].Value);
        }
        else
        {
            maxTurns.Value = NewPlayer_Turns;
        }

        // The medal comes from the stored level through checks in sequence, each overriding the
        // one before. For example 5 gives Bronze, 15 gives Silver, 21 gives Gold and 22 gives
        // Silver again.
        if (result.Data.ContainsKey("dungeonLevel"))
        {
            dungeonMaxLevel_S1.Value = int.Parse(result.Data["dungeonLevel"].Value);

            if (dungeonMaxLevel_S1.Value >= 0)
                session1_medal.Value = "Bronze";

            if (dungeonMaxLevel_S1.Value > 10)
                session1_medal.Value = "Silver";

            if (dungeonMaxLevel_S1.Value == 21)
                session1_medal.Value = "Gold";
        }
        // Without this key dungeonMaxLevel keeps its current value.
        if (result.Data.ContainsKey("dungeonLevel_s2"))
            dungeonMaxLevel.Value = int.Parse(result.Data["dungeonLevel_s2"].Value);
        SavingScreen.SetActive(false);

        // The "Wipe_S1" marker is written only by SaveSlotsConfigForWipe, so its absence sends an
        // account through the reset once. If present, the slots are applied from this same result
        // with no second request.
        if (!result.Data.ContainsKey("Wipe_S1"))
        {
            SetupWipe();
        }
        else
            SlotsConfigLoaded(result);
    }

    /// <summary>
    /// AddMaxHealth, AddMaxAttack and AddMaxTurns each add 1 and save all three stats; no limit is
    /// checked in these methods.
    /// </summary>
    public void AddMaxHealth()
    {
        maxHealth.Value = maxHealth.Value + 1;
        SaveStats();
    }

    public void AddMaxAttack()
    {
        maxAttack.Value = maxAttack.Value + 1;
        SaveStats();
        // Set after SaveStats has sent its request, so this runs before the server has answered.
        attackStakeAmount.Value = maxAttack.Value;
    }

    public void AddMaxTurns()
    {
        maxTurns.Value = maxTurns.Value + 1;
        SaveStats();
    }
    
    /// <summary>
    /// Writes maxHealth, maxAttack and maxTurns as strings with Public permission. Without an auth
    /// key nothing is sent and PlayerStatsSaved never runs.
    /// </summary>
    public void SaveStats()
    {
        if (PlayFabData.AuthKey != null)
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {"maxHealth", maxHealth.Value.ToString()},
                    {"maxAttack", maxAttack.Value.ToString()},
                    {"maxTurns", maxTurns.Value.ToString()},
                },
                Permission = UserDataPermission.Public
            };

            SavingScreen.SetActive(true);
            Debug.Log("Saving player stats...V");
            PlayFabClientAPI.UpdateUserData(request, PlayerStatsSaved, OnPlayFabError);
        }
    }


    private void PlayerStatsSaved(UpdateUserDataResult result)
    {
        Debug.Log("PLayer player stats...V");
        SavingScreen.SetActive(false);
        // Lets the upgrade UI update only after the server has accepted the new values.
        statsUpgrade.MaxUpgradeSaved();

        // A stat upgrade refills health to the new maximum only on success.
        health.Value = maxHealth.Value;
    }

    /// <summary>
    /// Called by the 10-second timer, so it skips the SavingScreen. It sends only the pack count
    /// and score, and only when the score has changed.
    /// </summary>
    public void SavePlayerState()
    {
        if (PlayFabData.AuthKey != null && score.Value != scoreOld)
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {"numberOfPacksBought", numberOfPacksBought.Value.ToString()},
                    {"score", score.Value.ToString()},
                },
                Permission = UserDataPermission.Public
            };

            Debug.Log("Saving player data...A");
            PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
        }
    }

    private void PlayerDataSaved(UpdateUserDataResult result)
    {
        Debug.Log("PLayer Data saved...A");
        // Records as saved the score held at reply time, which the next timer check compares
        // against.
        scoreOld = score.Value;
    }

    /// <summary>
    /// Writes all twelve slot values. The wipe variant below adds the medal, the marker and a
    /// zeroed score.
    /// </summary>
    public void SaveSlotsConfig()
    {
        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Saving slots data...");
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {"slot1", slot1.Value.ToString()},
                    {"slot2", slot2.Value.ToString()},
                    {"slot3", slot3.Value.ToString()},
                    {"slot4", slot4.Value.ToString()},
                    {"slot5", slot5.Value.ToString()},
                    {"slot6", slot6.Value.ToString()},
                    {"slot7", slot7.Value.ToString()},
                    {"slot8", slot8.Value.ToString()},
                    {"slot9", slot9.Value.ToString()},
                    {"slot10", slot10.Value.ToString()},
                    {"slot11", slot11.Value.ToString()},
                    {"slot12", slot12.Value.ToString()}
                },
                Permission = UserDataPermission.Public
            };

            SavingScreen.SetActive(true);
            Debug.Log("Updating slot user data....E");
            PlayFabClientAPI.UpdateUserData(request, SlotConfigSaved, OnPlayFabError);
        }
    }

    private void SlotConfigSaved(UpdateUserDataResult result)
    {
        Debug.Log("Slot config saved...E");
        SavingScreen.SetActive(false);
    }

    public void SaveSlotsConfigForWipe()
    {
        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Saving slots data...");
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {"Session1_Medal", session1_medal.Value},
                    {"Wipe_S1", "wiped"},
                    {"score", "0"},
                    {"slot1", slot1.Value.ToString()},
                    {"slot2", slot2.Value.ToString()},
                    {"slot3", slot3.Value.ToString()},
                    {"slot4", slot4.Value.ToString()},
                    {"slot5", slot5.Value.ToString()},
                    {"slot6", slot6.Value.ToString()},
                    {"slot7", slot7.Value.ToString()},
                    {"slot8", slot8.Value.ToString()},
                    {"slot9", slot9.Value.ToString()},
                    {"slot10", slot10.Value.ToString()},
                    {"slot11", slot11.Value.ToString()},
                    {"slot12", slot12.Value.ToString()}
                },
                Permission = UserDataPermission.Public
            };

            SavingScreen.SetActive(true);
            Debug.Log("Updating slot user data....E");
            PlayFabClientAPI.UpdateUserData(request, SlotConfigSavedWipe, OnPlayFabError);
        }
    }

    /// <summary>
    /// Reloading after the save leads through SlotsConfigLoaded to LoadDungeonLevel, which enables
    /// the menu.
    /// </summary>
    private void SlotConfigSavedWipe(UpdateUserDataResult result)
    {
        Debug.Log("Slot config saved...E");
        SavingScreen.SetActive(false);

        LoadSlotsConfig();
    }

    /// <summary>
    /// The rank is a 1-based key filled by ConstructLeaderboard, so RefreshLeaderboard must finish
    /// first. For example, with 25 entries rank 3 reads LeaderboardPlayfabIDs[3] and
    /// LeaderboardNames[3].
    /// </summary>
    public void LoadSlotsConfigOtherPlayer(int PlayerRankInLeaderboards)
    {
        if (LeaderboardPlayfabIDs.Count >= PlayerRankInLeaderboards
         && LeaderboardNames.Count >= PlayerRankInLeaderboards)
        {
            Debug.Log("Loading slots for other player: " + LeaderboardPlayfabIDs[PlayerRankInLeaderboards] + " rank: " + PlayerRankInLeaderboards);
            var request = new GetUserDataRequest();

            if (PlayFabData.AuthKey != null)
            {
                request.PlayFabId = LeaderboardPlayfabIDs[PlayerRankInLeaderboards];
                // The name label changes before the data arrives, so it stays updated even if the
                // request fails.
                OtherPlayerName.text = LeaderboardNames[PlayerRankInLeaderboards];

                Debug.Log("Loadinfg slots.....F");
                SavingScreen.SetActive(true);
                PlayFabClientAPI.GetUserData(request, OtherPlayerSlotsConfigLoaded, OnPlayFabError);
            }
        }
    }

    /// <summary>
    /// Applies only the slot keys present, so a missing slot keeps the previous player's value. If
    /// Data is empty, only the saving screen is hidden.
    /// </summary>
    private void OtherPlayerSlotsConfigLoaded(GetUserDataResult result)
    {
        if (result.Data.Count > 0)
        {
            Debug.Log("Pocet reult Dat : " + result.Data.Count);
            if (result.Data.ContainsKey("slot11"))
                Debug.Log("Other Player Slot 11 : " + result.Data["slot11"].Value);

            if (result.Data.ContainsKey("slot1"))
                slot1_Other.Value = int.Parse(result.Data["slot1"].Value);
            if (result.Data.ContainsKey("slot2"))
                slot2_Other.Value = int.Parse(result.Data["slot2"].Value);
            if (result.Data.ContainsKey("slot3"))
                slot3_Other.Value = int.Parse(result.Data["slot3"].Value);
            if (result.Data.ContainsKey("slot4"))
                slot4_Other.Value = int.Parse(result.Data["slot4"].Value);
            if (result.Data.ContainsKey("slot5"))
                slot5_Other.Value = int.Parse(result.Data["slot5"].Value);
            if (result.Data.ContainsKey("slot6"))
                slot6_Other.Value = int.Parse(result.Data["slot6"].Value);
            if (result.Data.ContainsKey("slot7"))
                slot7_Other.Value = int.Parse(result.Data["slot7"].Value);
            if (result.Data.ContainsKey("slot8"))
                slot8_Other.Value = int.Parse(result.Data["slot8"].Value);
            if (result.Data.ContainsKey("slot9"))
                slot9_Other.Value = int.Parse(result.Data["slot9"].Value);
            if (result.Data.ContainsKey("slot10"))
                slot10_Other.Value = int.Parse(result.Data["slot10"].Value);
            if (result.Data.ContainsKey("slot11"))
                slot11_Other.Value = int.Parse(result.Data["slot11"].Value);
            if (result.Data.ContainsKey("slot12"))
                slot12_Other.Value = int.Parse(result.Data["slot12"].Value);

            Debug.Log("Other Player Slot 11 Saved : " + slot11_Other.Value);
            // The other-player wheel FSM is told to refresh after all twelve values are written.
            WheelManagerOther.SendEvent("LoadSlots");


            // Only a recognised medal name turns on the medal sprite. Any other non-empty value
            // leaves it as it was, and a missing or empty value hides it.
            if (result.Data.ContainsKey("Session1_Medal") && result.Data["Session1_Medal"].Value != string.Empty)
            {
                session1_medal_other.Value = result.Data["Session1_Medal"].Value;

                if (session1_medal_other.Value.Equals("Bronze"))
                {
                    Session1_desc.gameObject.SetActive(true);
                    OtherMedal_Sprite.gameObject.SetActive(true);
                    OtherMedal_Sprite.spriteName = "Medal_Bronze";
                }

                if (session1_medal_other.Value.Equals("Silver"))
                {
                    Session1_desc.gameObject.SetActive(true);
                    OtherMedal_Sprite.gameObject.SetActive(true);
                    OtherMedal_Sprite.spriteName = "Medal_Silver";
                }

                if (session1_medal_other.Value.Equals("Gold"))
                {
                    Session1_desc.gameObject.SetActive(true);
                    OtherMedal_Sprite.gameObject.SetActive(true);
                    OtherMedal_Sprite.spriteName = "Medal_Gold";
                }
            }
            else
            {
                Session1_desc.gameObject.SetActive(false);
                OtherMedal_Sprite.gameObject.SetActive(false);
            }
        }
        Debug.Log("Other Player Slots loaded.....F");
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Fetches all of the player's user data and applies the slot keys in SlotsConfigLoaded.
    /// </summary>
    public void LoadSlotsConfig()
    {
        var request = new GetUserDataRequest();

        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Loadinfg slots.....F");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.GetUserData(request, SlotsConfigLoaded, OnPlayFabError);
        }
    }

    /// <summary>
    /// Reached both from LoadSlotsConfig and directly from LoadPlayerData. Either way it ends by
    /// hiding the login UI and calling LoadDungeonLevel.
    /// </summary>
    private void SlotsConfigLoaded(GetUserDataResult result)
    {
        if (result.Data.ContainsKey("slot1"))
            slot1.Value = int.Parse(result.Data["slot1"].Value);
        if (result.Data.ContainsKey("slot2"))
            slot2.Value = int.Parse(result.Data["slot2"].Value);
        if (result.Data.ContainsKey("slot3"))
            slot3.Value = int.Parse(result.Data["slot3"].Value);
        if (result.Data.ContainsKey("slot4"))
            slot4.Value = int.Parse(result.Data["slot4"].Value);
        if (result.Data.ContainsKey("slot5"))
            slot5.Value = int.Parse(result.Data["slot5"].Value);
        if (result.Data.ContainsKey("slot6"))
            slot6.Value = int.Parse(result.Data["slot6"].Value);
        if (result.Data.ContainsKey("slot7"))
            slot7.Value = int.Parse(result.Data["slot7"].Value);
        if (result.Data.ContainsKey("slot8"))
            slot8.Value = int.Parse(result.Data["slot8"].Value);
        if (result.Data.ContainsKey("slot9"))
            slot9.Value = int.Parse(result.Data["slot9"].Value);
        if (result.Data.ContainsKey("slot10"))
            slot10.Value = int.Parse(result.Data["slot10"].Value);
        if (result.Data.ContainsKey("slot11"))
            slot11.Value = int.Parse(result.Data["slot11"].Value);
        if (result.Data.ContainsKey("slot12"))
            slot12.Value = int.Parse(result.Data["slot12"].Value);

        // Sent after all twelve slots are written, so the wheel FSM reads the complete set.
        WheelManager.SendEvent("LoadSlots");
        HideLoginStuff();
        Debug.Log("Slots loaded.....F");
        SavingScreen.SetActive(false);
        LoadDungeonLevel();
    }

    /// <summary>
    /// Fetches the player's own leaderboard entry and enables the menu buttons and name input that
    /// Awake disabled.
    /// </summary>
    public void LoadDungeonLevel()
    {
        SavingScreen.SetActive(false);
        GetMyPositionInLeaderboard();
        ShopButton.isEnabled = true;
        MerchantButton.isEnabled = true;
        EnterDungeonButton.isEnabled = true;
        LeaderButton.isEnabled = true;
        HelpButton.isEnabled = true;

        PlayerNameInput.enabled = true;
    }

    private void DungeonLevelLoaded(GetUserDataResult result)
    {
    }

    /// <summary>
    /// Sends the same value twice: as user data under "dungeonLevel_s2" and as the
    /// "dungeonLevelReached_s2" statistic, which the leaderboard methods rank by. The two requests
    /// run in parallel.
    /// </summary>
    public void SaveDungeonLevel()
    {
        if (PlayFabData.AuthKey != null)
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {"dungeonLevel_s2", dungeonMaxLevel.Value.ToString()},
                },
                Permission = UserDataPermission.Public
            };

            Debug.Log("Saving dungeon level ...H");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.UpdateUserData(request, DungeonLevelSaved, OnPlayFabError);

            Dictionary<string, int> stats = new Dictionary<string,int>();
            stats.Add("dungeonLevelReached_s2", dungeonMaxLevel.Value);
            storeStats(stats);
        }
    }

    private void DungeonLevelSaved(UpdateUserDataResult result)
    {
        Debug.Log("Dungeon Level saved....H");
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Sends the score through SavePlayerState, which does nothing if the score is unchanged.
    /// </summary>
    public void onDestroy()
    {
        SavePlayerState();
    }

    /// <summary>
    /// The request is built even without an auth key, but it is only sent when one exists.
    /// </summary>
    public void storeStats(Dictionary<string, int> stats)
    {
        var request = new UpdateUserStatisticsRequest();
        request.UserStatistics = stats;
        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Updating statistics...I");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.UpdateUserStatistics(request, StatsUpdated, OnPlayFabError);
        }
    }

    private void StatsUpdated(UpdateUserStatisticsResult result)
    {
        SavingScreen.SetActive(false);
        Debug.Log("Stats updated...I");
    }

    #endregion

    #region EnemyLOgic

    /// <summary>
    /// Clamps healing at the maximum: with health 5 and max 8, an amount of 5 gives 8. A negative
    /// amount is not clamped: -3 gives 2.
    /// </summary>
    public void AddHealth(int amount)
    {
        if(health.Value + amount > maxHealth.Value)
        {
            health.Value = maxHealth.Value;
        }
        else
            health.Value += amount;
    }

    /// <summary>
    /// Health is not floored at zero; the Enemy FSM receives "EnemyAttacked" after the subtraction.
    /// </summary>
    public void AttackEnemy(int amount)
    {
        enemyHealth.Value -= amount;
        Enemy.SendEvent("EnemyAttacked");
    }

    #endregion

    #region Leaderboards

    /// <summary>
    /// Asks for one entry around the current user on the statistic written by SaveDungeonLevel.
    /// </summary>
    public void GetMyPositionInLeaderboard()
    {
        var request = new GetLeaderboardAroundCurrentUserRequest
        {
            MaxResultsCount = 1,
            StatisticName = "dungeonLevelReached_s2"
        };

        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Getting my position in leaderboards...M");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.GetLeaderboardAroundCurrentUser(request, ConstructMyPositionInLeaderboards, OnPlayFabError);
        }
    }

    /// <summary>
    /// Does nothing but hide the screen when the result has no entries.
    /// </summary>
    private void ConstructMyPositionInLeaderboards(GetLeaderboardAroundCurrentUserResult result)
    {
        PlayerLeaderboardEntry resultingEntry = null;
        if (result!= null && result.Leaderboard.Count > 0 && result.Leaderboard[0] != null)
        {
            resultingEntry = result.Leaderboard[0];

            if (resultingEntry != null)
            {
                if (resultingEntry.DisplayName != null)
                {
                    PlayerNameLeaderboard.text = resultingEntry.DisplayName;
                    playerName.Value = PlayerNameLeaderboard.text;
                    PlayerNameInput.value = PlayerNameLeaderboard.text;
                }
                else
                {
                    // Without a display name the PlayFabId is shown and also copied into the
                    // player's name fields.
                    PlayerNameLeaderboard.text = resultingEntry.PlayFabId;
                    playerName.Value = PlayerNameLeaderboard.text;
                    PlayerNameInput.value = PlayerNameLeaderboard.text;
                }
                PlayerScoreLeaderboard.text = resultingEntry.StatValue.ToString();
                // Position is zero-based, so the top player with Position 0 is shown as "1.".
                PlayerPositionLeaderboard.text = (resultingEntry.Position + 1).ToString() + ".";
            }
        }

        Debug.Log("Retrieved my position in leaderboards...M");
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Fetches the top 25 entries of the same statistic used for the player's own position.
    /// </summary>
    public void RefreshLeaderboard()
    {
        var request = new GetLeaderboardRequest
        {
            MaxResultsCount = 25,
            StatisticName = "dungeonLevelReached_s2"
        };

        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Getting leaderboards...J");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.GetLeaderboard(request, ConstructLeaderboard, OnPlayFabError);
        }
    }

    /// <summary>
    /// The request is built and tempName stored before the auth check, so without a key the name is
    /// remembered but never sent.
    /// </summary>
    public void UpdateUserTitleName(string name)
    {
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = name
        };
        tempName = name;
        if (PlayFabData.AuthKey != null)
        {
            Debug.Log("Setting name...O");
            SavingScreen.SetActive(true);
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnChangeUserName, OnEnterNameError);
        }
    }

    private void OnChangeUserName(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Name updated...O");
        playerName.Value = tempName;
        PlayerNameInput.value = tempName;
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Puts the last confirmed name back into the input field after a rejected change.
    /// </summary>
    private void OnEnterNameError(PlayFabError error)
    {
        Debug.Log("Name Error...O");
        PlayerNameInput.value = playerName.Value;
        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Makes three passes over the same entry list. One builds the display table, and two fill the
    /// 1-based ID and name maps in server order. It then refreshes the player's own entry.
    /// </summary>
    private void ConstructLeaderboard(GetLeaderboardResult result)
    {
        LeaderboardHighScores.Clear();

        foreach (PlayerLeaderboardEntry entry in result.Leaderboard)
        {
            if (entry.DisplayName != null)
            {
                // The negative-to-uint cast happens in unchecked context by default, so a negative
                // StatValue would wrap to a large number.
                LeaderboardHighScores.Add(entry.DisplayName, (uint)entry.StatValue);
            }
            else
            {
                LeaderboardHighScores.Add(entry.PlayFabId, (uint)entry.StatValue);
            }
        }

        int position = 0;
        LeaderboardPlayfabIDs.Clear();
        foreach (PlayerLeaderboardEntry entry in result.Leaderboard)
        {
            position++;
            LeaderboardPlayfabIDs.Add(position, entry.PlayFabId);
        }

        position = 0;
        LeaderboardNames.Clear();
        foreach (PlayerLeaderboardEntry entry in result.Leaderboard)
        {
            position++;
            LeaderboardNames.Add(position, entry.DisplayName);
        }

        leaderboardsName.text = string.Empty;
        leaderboardsPoints.text = string.Empty;

        // Each entry adds one line to both labels, so the name and point lines stay aligned, and
        // each line ends with '\n'.
        foreach (var entry in LeaderboardHighScores)
        {
            leaderboardsName.text = leaderboardsName.text + entry.Key + '\n';
            leaderboardsPoints.text = leaderboardsPoints.text + entry.Value.ToString() + '\n';
        }
        Debug.Log("Leaderboards constructed...J");
        SavingScreen.SetActive(false);
        GetMyPositionInLeaderboard(); 
    }

    #endregion

    /// <summary>
    /// Every failure lands here. Error codes are only sorted into log messages; the result is the
    /// flag and a hidden saving screen.
    /// </summary>
    private void OnPlayFabError(PlayFabError error)
    {
        returnedError = true;
        Debug.Log("Got an error: " + error.Error);

        if ((error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
         || error.Error == PlayFabErrorCode.InvalidPassword)
        {
            Debug.Log("Invalid pass");
        }
        else if ((error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username"))
              || error.Error == PlayFabErrorCode.InvalidUsername)
        {
            Debug.Log("Invalid username");
        }
        else if (error.Error == PlayFabErrorCode.EmailAddressNotAvailable)
        {
            Debug.Log("email not available");
        }
        else if (error.Error == PlayFabErrorCode.UsernameNotAvailable)
        {
            Debug.Log("Username not available");
        }

        SavingScreen.SetActive(false);
    }

    /// <summary>
    /// Registration's display-name callback; like the login callbacks, it sets the time scale back
    /// to 1.
    /// </summary>
    public void NameUpdated(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Name " + result.DisplayName + " updated");
        Time.timeScale = 1.0f;
    }

    #region Dungeon

    /// <summary>
    /// Switches from the account panels to dungeon selection.
    /// </summary>
    private void HideLoginStuff()
    {
        LoginUI.SetActive(false);
        RegisterUI.SetActive(false);
        DungeonSelectUI.SetActive(true);
    }

    /// <summary>
    /// Heals by healthStakeAmount, then hits the current enemy with attackStakeAmount, then clears
    /// the lottery flag.
    /// </summary>
    public void TakeStake()
    {
        AddHealth(healthStakeAmount.Value);
        AttackEnemy(attackStakeAmount.Value);
        loteryInProgress.Value = false;
    }


    #region Enemies
    /// <summary>
    /// Fills the enemy globals for ids 1 to 19, with current health starting at full. Through id 16
    /// the health is three times the attack (id 4: 12 health, 4 attack). Treasure is twice the
    /// attack through id 11. Any other id, including -1, changes nothing.
    /// </summary>
    private void SetEnemy(int enemyID)
    {
        switch (enemyID)
        {
            case 1:
                enemyMaxHealth.Value = 3;
                enemyHealth.Value = 3;
                enemyAttack.Value = 1;
                enemyTreasure.Value = 2;
                break;
            case 2:
                enemyMaxHealth.Value = 6;
                enemyHealth.Value = 6;
                enemyAttack.Value = 2;
                enemyTreasure.Value = 4;
                break;
            case 3:
                enemyMaxHealth.Value = 9;
                enemyHealth.Value = 9;
                enemyAttack.Value = 3;
                enemyTreasure.Value = 6;
                break;
            case 4:
                enemyMaxHealth.Value = 12;
                enemyHealth.Value = 12;
                enemyAttack.Value = 4;
                enemyTreasure.Value = 8;
                break;
            case 5:
                enemyMaxHealth.Value = 15;
                enemyHealth.Value = 15;
                enemyAttack.Value = 5;
                enemyTreasure.Value = 10;
                break;
            case 6:
                enemyMaxHealth.Value = 18;
                enemyHealth.Value = 18;
                enemyAttack.Value = 6;
                enemyTreasure.Value = 12;
                break;
            case 7:
                enemyMaxHealth.Value = 21;
                enemyHealth.Value = 21;
                enemyAttack.Value = 7;
                enemyTreasure.Value = 14;
                break;
            case 8:
                enemyMaxHealth.Value = 24;
                enemyHealth.Value = 24;
                enemyAttack.Value = 8;
                enemyTreasure.Value = 16;
                break;
            case 9:
                enemyMaxHealth.Value = 27;
                enemyHealth.Value = 27;
                enemyAttack.Value = 9;
                enemyTreasure.Value = 18;
                break;
            case 10:
                enemyMaxHealth.Value = 30;
                enemyHealth.Value = 30;
                enemyAttack.Value = 10;
                enemyTreasure.Value = 20;
                break;
            case 11:
                enemyMaxHealth.Value = 33;
                enemyHealth.Value = 33;
                enemyAttack.Value = 11;
                enemyTreasure.Value = 22;
                break;
            case 12:
                enemyMaxHealth.Value = 36;
                enemyHealth.Value = 36;
                enemyAttack.Value = 12;
                enemyTreasure.Value = 22;
                break;
            case 13:
                enemyMaxHealth.Value = 39;
                enemyHealth.Value = 39;
                enemyAttack.Value = 13;
                enemyTreasure.Value = 24;
                break;
            case 14:
                enemyMaxHealth.Value = 42;
                enemyHealth.Value = 42;
                enemyAttack.Value = 14;
                enemyTreasure.Value = 26;
                break;
            case 15:
                enemyMaxHealth.Value = 45;
                enemyHealth.Value = 45;
                enemyAttack.Value = 15;
                enemyTreasure.Value = 28;
                break;
            case 16:
                enemyMaxHealth.Value = 48;
                enemyHealth.Value = 48;
                enemyAttack.Value = 16;
                enemyTreasure.Value = 30;
                break;
            case 17:
                enemyMaxHealth.Value = 52;
                enemyHealth.Value = 52;
                enemyAttack.Value = 17;
                enemyTreasure.Value = 32;
                break;
            case 18:
                enemyMaxHealth.Value = 57;
                enemyHealth.Value = 57;
                enemyAttack.Value = 18;
                enemyTreasure.Value = 34;
                break;
            case 19:
                // The last id breaks the pattern: 100 health, 25 attack, 200 treasure.
                enemyMaxHealth.Value = 100;
                enemyHealth.Value = 100;
                enemyAttack.Value = 25;
                enemyTreasure.Value = 200;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps an enemy id to an atlas sprite name, and ids 5 and 15 share one image. Id -1 gives the
    /// cancel icon used for cleared slots; any other unknown id returns "-100".
    /// </summary>
    private string GetEnemyImage(int EnemyID)
    {
        switch (EnemyID)
        {
            case 1:
                return "Rat";
            case 2:
                return "Slime";
            case 3:
                return "Skeleton";
            case 4:
                return "Ogre";
            case 5:
                return "Spectre";
            case 6:
                return "Alien";
            case 7:
                return "TreasureGoblin";
            case 8:
                return "Ent";
            case 9:
                return "Gargoyle";
            case 10:
                return "Flaming_skull";
            case 11:
                return "Warlock";
            case 12:
                return "Draco";
            case 13:
                return "Ancient";
            case 14:
                return "Berserker";
            case 15:
                return "Spectre";
            case 16:
                return "Ice";
            case 17:
                return "Werewolf";
            case 18:
                return "Dragon";
            case 19:
                return "Devil";
            case -1:
                return "ButtonIcons_Cancel";
            default:
                return "-100";
        }
    }

    /// <summary>
    /// Shows the first N enemy icons: for example 3 shows icons 1 to 3 and hides 4 and 5.
    /// </summary>
    private void SetDungeonMaxLevel(int maxLevelset)
    {
        maxLevel.Value = maxLevelset;
        Enemy1_Sprite.gameObject.SetActive(maxLevelset >=1);
        Enemy2_Sprite.gameObject.SetActive(maxLevelset >=2);
        Enemy3_Sprite.gameObject.SetActive(maxLevelset >=3);
        Enemy4_Sprite.gameObject.SetActive(maxLevelset >=4);
        Enemy5_Sprite.gameObject.SetActive(maxLevelset >=5);
    }

    /// <summary>
    /// On level 1 it sets how many icons show and their sprites. On every level it shows that
    /// level's enemy in the main sprite and loads its stats. From level 2 it also swaps the
    /// previous icon to the cancel sprite.
    /// </summary>
    private void SetupEnemies(int numberOfEnemies, int enemy1_id, int enemy2_id, int enemy3_id, int enemy4_id, int enemy5_id)
    {
        if (level.Value == 1)
        {
            SetDungeonMaxLevel(numberOfEnemies);
            
            Enemy1_Sprite.spriteName = GetEnemyImage(enemy1_id);
            Enemy2_Sprite.spriteName = GetEnemyImage(enemy2_id);
            Enemy3_Sprite.spriteName = GetEnemyImage(enemy3_id);
            Enemy4_Sprite.spriteName = GetEnemyImage(enemy4_id);
            Enemy5_Sprite.spriteName = GetEnemyImage(enemy5_id);

            enemyIcons_UIGrid.enabled = true;
        }
        // A level above numberOfEnemies uses id -1, so the main sprite becomes the cancel icon and
        // SetEnemy changes nothing. Levels beyond 5 clear the main sprite.
        switch (level.Value)
        {
            case 1:
                EnemyMain_Sprite.spriteName = GetEnemyImage(enemy1_id);
                SetEnemy(enemy1_id);
                break;
            case 2:
                EnemyMain_Sprite.spriteName = GetEnemyImage(enemy2_id);
                // Level 2 marks icon 1 as cleared; each later case marks the icon one before its
                // own level.
                Enemy1_Sprite.spriteName = GetEnemyImage(-1);
                SetEnemy(enemy2_id);
                break;
            case 3:
                EnemyMain_Sprite.spriteName = GetEnemyImage(enemy3_id);
                Enemy2_Sprite.spriteName = GetEnemyImage(-1);
                SetEnemy(enemy3_id);
                break;
            case 4:
                EnemyMain_Sprite.spriteName = GetEnemyImage(enemy4_id);
                Enemy3_Sprite.spriteName = GetEnemyImage(-1);
                SetEnemy(enemy4_id);
                break;
            case 5:
                EnemyMain_Sprite.spriteName = GetEnemyImage(enemy5_id);
                Enemy4_Sprite.spriteName = GetEnemyImage(-1);
                SetEnemy(enemy5_id);
                break;
            default:
                EnemyMain_Sprite.spriteName = string.Empty;
                break;
        }
    }


    /// <summary>
    /// Picks the roster for dungeon levels 1 to 50; other values do nothing. In every case the
    /// first argument equals the number of ids that are not -1. For example, level 50 gives three
    /// enemies with ids 18, 18 and 19.
    /// </summary>
    public void RefreshEnemyStats()
    {
        switch (dungeonLevel.Value)
        {
            case 1:
                SetupEnemies(1, 1, -1, -1, -1, -1);
                break;
            case 2:
                SetupEnemies(1, 2, -1, -1, -1, -1);
                break;
            case 3:
                SetupEnemies(2, 1, 2, -1, -1, -1);
                break;
            case 4:
                SetupEnemies(2, 2, 2, -1, -1, -1);
                break;
            case 5:
                SetupEnemies(3, 1, 1, 3, -1, -1);
                break;
            case 6:
                SetupEnemies(3, 2, 2, 2, -1, -1);
                break;
            case 7:
                SetupEnemies(4, 1, 1, 2, 3, -1);
                break;
            case 8:
                SetupEnemies(3, 2, 2, 4, -1, -1);
                break;
            case 9:
                SetupEnemies(3, 3, 3, 3, -1, -1);
                break;
            case 10:
                SetupEnemies(5, 2, 2, 2, 2, 2);
                break;
            case 11:
                SetupEnemies(3, 3, 4, 4, -1, -1);
                break;
            case 12:
                SetupEnemies(3, 3, 4, 5, -1, -1);
                break;
            case 13:
                SetupEnemies(4, 2, 2, 4, 5, -1);
                break;
            case 14:
                SetupEnemies(3, 4, 4, 6, -1, -1);
                break;
            case 15:
                SetupEnemies(3, 5, 5, 5, -1, -1);
                break;
            case 16:
                SetupEnemies(4, 4, 4, 4, 4, -1);
                break;
            case 17:
                SetupEnemies(4, 3, 3, 4, 7, -1);
                break;
            case 18:
                SetupEnemies(3, 6, 6, 6, -1, -1);
                break;
            case 19:
                SetupEnemies(3, 5, 7, 7, -1, -1);
                break;
            case 20:
                SetupEnemies(5, 2, 3, 4, 5, 6);
                break;
            case 21:
                SetupEnemies(3, 6, 7, 8, -1, -1);
                break;
            case 22:
                SetupEnemies(3, 6, 8, 8, -1, -1);
                break;
            case 23:
                SetupEnemies(4, 2, 7, 7, 7, -1);
                break;
            case 24:
                SetupEnemies(5, 3, 4, 4, 4, 9);
                break;
            case 25:
                SetupEnemies(3, 8, 8, 9, -1, -1);
                break;
            case 26:
                SetupEnemies(3, 7, 9, 10, -1, -1);
                break;
            case 27:
                SetupEnemies(3, 9, 9, 9, -1, -1);
                break;
            case 28:
                SetupEnemies(4, 6, 6, 6, 10, -1);
                break;
            case 29:
                SetupEnemies(5, 3, 5, 5, 5, 11);
                break;
            case 30:
                SetupEnemies(3, 8, 11, 11, -1, -1);
                break;
            case 31:
                SetupEnemies(3, 10, 10, 11, -1, -1);
                break;
            case 32:
                SetupEnemies(3, 9, 11, 12, -1, -1);
                break;
            case 33:
                SetupEnemies(4, 5, 5, 11, 12, -1);
                break;
            case 34:
                SetupEnemies(3, 10, 11, 13, -1, -1);
                break;
            case 35:
                SetupEnemies(3, 11, 12, 12, -1, -1);
                break;
            case 36:
                SetupEnemies(4, 9, 9, 9, 9, -1);
                break;
            case 37:
                SetupEnemies(4, 6, 6, 12, 13, -1);
                break;
            case 38:
                SetupEnemies(3, 12, 13, 13, -1, -1);
                break;
            case 39:
                SetupEnemies(3, 11, 14, 14, -1, -1);
                break;
            case 40:
                SetupEnemies(5, 6, 7, 8, 9, 10);
                break;
            case 41:
                SetupEnemies(3, 13, 14, 14, -1, -1);
                break;
            case 42:
                SetupEnemies(3, 13, 14, 15, -1, -1);
                break;
            case 43:
                SetupEnemies(4, 9, 9, 10, 15, -1);
                break;
            case 44:
                SetupEnemies(3, 14, 14, 16, -1, -1);
                break;
            case 45:
                SetupEnemies(5, 7, 8, 9, 10, 11);
                break;
            case 46:
                SetupEnemies(3, 14, 16, 16, -1, -1);
                break;
            case 47:
                SetupEnemies(3, 15, 15, 17, -1, -1);
                break;
            case 48:
                SetupEnemies(4, 10, 11, 11, 17, -1);
                break;
            case 49:
                SetupEnemies(3, 16, 17, 18, -1, -1);
                break;
            case 50:
                SetupEnemies(3, 18, 18, 19, -1, -1);
                break;
            default:
                break;
        }
    }

    #endregion

    #endregion
}
