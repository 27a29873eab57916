using UnityEngine;
using HutongGames.PlayMaker;

// The panel that upgrades the player's max health, attack and turns: each button stays
// enabled only while its stat is below GameManager's limit for it.
public class StatsUpgrade_Buttons : MonoBehaviour
{
    public UIButton MaxHealthButton;
    public UIButton MaxAttackButton;
    public UIButton MaxTurnsButton;

    public void MaxUpgradeSaved()
    {
        GameManager manager = GameManager.instance;

        MaxHealthButton.isEnabled = FsmVariables.GlobalVariables.FindFsmInt("MaxHealth").Value < manager.Player_MaxHealth_Limit;
        MaxAttackButton.isEnabled = FsmVariables.GlobalVariables.FindFsmInt("MaxAttack").Value < manager.Player_MaxAttack_Limit;
        MaxTurnsButton.isEnabled = FsmVariables.GlobalVariables.FindFsmInt("TurnsMax").Value < manager.Player_MaxTurns_Limit;
    }
}
