using System.Reflection;
using UnityEngine;

// Unity's part in building the scene: one GameObject per inspector field of GameManager (and
// of the StatsUpgrade_Buttons it holds), named after the field, with its component; the ad
// manager on "@Chartboost"; and the inspector numbers. Awake is left to the caller.
public static class Scene
{
    public static GameManager Build()
    {
        new GameObject("@Chartboost").AddComponent(typeof(ChartboostAdManager));
        GameManager manager = (GameManager)Fill(new GameObject("GameManager").AddComponent(typeof(GameManager)));

        manager.NewPlayer_MaxHealth = 10;
        manager.NewPlayer_Attack = 2;
        manager.NewPlayer_Turns = 5;
        manager.Player_MaxHealth_Limit = 30;
        manager.Player_MaxAttack_Limit = 15;
        manager.Player_MaxTurns_Limit = 15;

        manager.SavingScreen.SetActive(false);
        manager.DungeonSelectUI.SetActive(false);
        return manager;
    }

    static Component Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(owner, new GameObject(field.Name));
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(owner, Fill(new GameObject(field.Name).AddComponent(field.FieldType)));
        }
        return owner;
    }
}
