// Stands in for PlayMaker (HutongGames), the visual state machine package. A small stand-in so the
// game's scripts run without it: the host fills each machine with the states, events and waits that
// the PlayMaker graph in the scene would hold.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    class State
    {
        public Action OnEnter, OnUpdate;
        public float Wait;
        public string Next;
        public Dictionary<string, string> Events = new Dictionary<string, string>();

        public State Copy()
        {
            State c = (State)MemberwiseClone();
            c.Events = new Dictionary<string, string>(Events);
            return c;
        }
    }

    public string StartState;

    Dictionary<string, State> m_States = new Dictionary<string, State>();
    Queue<Action> m_Queue = new Queue<Action>();
    FsmVariables m_Variables = new FsmVariables();
    string m_Active;
    float m_Time;
    bool m_Started, m_Busy;

    public FsmVariables FsmVariables { get { return m_Variables; } }

    public string ActiveStateName { get { return m_Started ? m_Active : StartState; } }

    public void AddState(string name, Action onEnter = null, Action onUpdate = null, float wait = 0, string next = null)
    {
        State s = Get(name);
        s.OnEnter = onEnter;
        s.OnUpdate = onUpdate;
        s.Wait = wait;
        s.Next = next;
    }

    public void AddEvent(string from, string eventName, string to)
    {
        Get(from).Events[eventName] = to;
    }

    public void SendEvent(string eventName)
    {
        Begin();
        Do(() =>
        {
            State s;
            string to;
            if (m_Active != null && m_States.TryGetValue(m_Active, out s) && s.Events.TryGetValue(eventName, out to))
                Enter(to);
        });
    }

    // A copy (Instantiate) gets its own states, variables and run, and starts afresh.
    internal override void OnCloned()
    {
        base.OnCloned();
        Dictionary<string, State> states = new Dictionary<string, State>();
        foreach (KeyValuePair<string, State> s in m_States)
            states[s.Key] = s.Value.Copy();
        m_States = states;
        m_Queue = new Queue<Action>();
        m_Variables = new FsmVariables();
        m_Active = null;
        m_Time = 0;
        m_Started = m_Busy = false;
    }

    void Start()
    {
        Begin();
    }

    void Update()
    {
        Begin();
        State s;
        string name = m_Active;
        if (name == null || !m_States.TryGetValue(name, out s))
            return;
        if (s.OnUpdate != null)
            s.OnUpdate();
        if (s.Next == null || m_Active != name)
            return;
        m_Time += Time.deltaTime;
        if (m_Time >= s.Wait)
            Do(() => { if (m_Active == name) Enter(s.Next); });
    }

    // An event sent before Start starts the machine first.
    void Begin()
    {
        if (m_Started)
            return;
        m_Started = true;
        Do(() => Enter(StartState));
    }

    void Enter(string name)
    {
        m_Active = name;
        m_Time = 0;
        State s;
        if (name != null && m_States.TryGetValue(name, out s) && s.OnEnter != null)
            s.OnEnter();
    }

    // Moves made while another is under way (an onEnter sending an event) wait their turn.
    void Do(Action move)
    {
        m_Queue.Enqueue(move);
        if (m_Busy)
            return;
        m_Busy = true;
        try
        {
            while (m_Queue.Count > 0)
                m_Queue.Dequeue()();
        }
        finally
        {
            m_Busy = false;
            m_Queue.Clear();
        }
    }

    State Get(string name)
    {
        State s;
        if (!m_States.TryGetValue(name, out s))
            m_States[name] = s = new State();
        return s;
    }
}

namespace HutongGames.PlayMaker
{
    public class FsmGameObject { public GameObject Value; }

    public class FsmFloat { public float Value; }

    public class FsmVector3 { public Vector3 Value; }

    public class FsmVariables
    {
        readonly Dictionary<string, object> m_Variables = new Dictionary<string, object>();

        public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }

        public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }

        public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }

        T Get<T>(string name) where T : new()
        {
            string key = typeof(T).Name + ":" + name;
            object v;
            // An unknown name makes a new variable with its default value, where PlayMaker gives
            // null for a variable the machine does not define.
            if (!m_Variables.TryGetValue(key, out v))
                m_Variables[key] = v = new T();
            return (T)v;
        }
    }
}
