// Stand-in for PlayMaker (HutongGames.PlayMaker), the FSM plug-in of the Unity editor. Global
// variables are found by name and made on first use (0, "", false); PlayMakerFSM.SendEvent logs
// the FSM's name and the event. The FSM graphs are scene content and are not here.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class NamedVariable
    {
        public string Name;
    }

    public class FsmInt : NamedVariable
    {
        public int Value;

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class FsmString : NamedVariable
    {
        public string Value = "";

        public override string ToString()
        {
            return Value;
        }
    }

    public class FsmBool : NamedVariable
    {
        public bool Value;

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class FsmVariables
    {
        public static FsmVariables GlobalVariables = new FsmVariables();

        readonly List<NamedVariable> variables = new List<NamedVariable>();

        public FsmInt FindFsmInt(string name)
        {
            return Find<FsmInt>(name);
        }

        public FsmString FindFsmString(string name)
        {
            return Find<FsmString>(name);
        }

        public FsmBool FindFsmBool(string name)
        {
            return Find<FsmBool>(name);
        }

        public NamedVariable[] GetAllNamedVariables()
        {
            return variables.ToArray();
        }

        T Find<T>(string name) where T : NamedVariable, new()
        {
            T variable = variables.Find(found => found.Name == name && found is T) as T;
            if (variable == null)
            {
                variable = new T { Name = name };
                variables.Add(variable);
            }
            return variable;
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    public void SendEvent(string eventName)
    {
        Debug.Log("FSM " + name + " gets event " + eventName);
    }
}
