/*
 * Base class for the game tests, so that each test sees a newly started game. Its constructor
 * resets shared static state (scene objects, PlayMaker globals, the PlayFab title and auth keys,
 * environment variables) and sends console output to log. Only then does it build the scene and
 * send Awake. Helpers read globals by name, save wheel slots, register, record a dungeon level,
 * and read or write the logged-in player's server data directly. Because this state is static, the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh: the stand-ins' state emptied (scene objects, PlayMaker
// globals, the PlayFab title and session), the log caught, then the example's scene and Awake.
public abstract class GameTest
{
    protected readonly GameManager manager;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        foreach (GameObject old in UnityEngine.Object.FindObjectsOfType<GameObject>())
            UnityEngine.Object.Destroy(old);
        FsmVariables.GlobalVariables = new FsmVariables();
        PlayFabTitle.Current = new PlayFabTitle();
        PlayFabClientAPI.AuthKey = null;
        PlayFabData.AuthKey = null;
        PlayFabData.TitleId = null;
        // Awake takes the title id from PLAYFAB_TITLE_ID; ANDROID_ID is cleared, so device login
        // fails until a test sets it.
        Environment.SetEnvironmentVariable("PLAYFAB_TITLE_ID", "7E57");
        Environment.SetEnvironmentVariable("ANDROID_ID", null);
        Console.SetOut(log);

        manager = Scene.Build();
        manager.gameObject.SendMessage("Awake");
    }

    protected static FsmInt Int(string name)
    {
        return FsmVariables.GlobalVariables.FindFsmInt(name);
    }

    protected static string Slots(string suffix)
    {
        // Joins Slot1 to Slot12, each with the suffix added (for example _Other), into a comma
        // list such as 11,12,...,22.
        return string.Join(",", Enumerable.Range(1, 12).Select(i => Int("Slot" + i + suffix).Value));
    }

    // Saves the wheel slots 11, 12, ..., 22.
    protected void SaveSlots()
    {
        for (int i = 1; i <= 12; i++)
            Int("Slot" + i).Value = 10 + i;
        manager.SaveSlotsConfig();
    }

    protected void Register(string name)
    {
        manager.RegisterUser(name, name + "@example.com");
    }

    protected void ReachLevel(int level)
    {
        Int("MaxDungeonLevel_2").Value = level;
        manager.SaveDungeonLevel();
    }

    // The logged-in player's data as the PlayFab title holds it.
    protected static string Data(string key)
    {
        string value = null;
        // This relies on GetUserData calling back before it returns; otherwise null is returned.
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result => value = result.Data[key].Value, error => { });
        return value;
    }

    protected static void Save(string key, string value)
    {
        var request = new UpdateUserDataRequest { Data = new Dictionary<string, string> { { key, value } } };
        PlayFabClientAPI.UpdateUserData(request, result => { }, error => { });
    }
}
