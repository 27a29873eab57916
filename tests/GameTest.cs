using System;
using System.IO;
using HutongGames.PlayMaker;
using PlayFab;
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
        Environment.SetEnvironmentVariable("PLAYFAB_TITLE_ID", "7E57");
        Console.SetOut(log);

        manager = Scene.Build();
        manager.gameObject.SendMessage("Awake");
    }

    protected static FsmInt Int(string name)
    {
        return FsmVariables.GlobalVariables.FindFsmInt(name);
    }
}
