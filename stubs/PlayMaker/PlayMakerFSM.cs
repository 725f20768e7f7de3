// Stand-in for PlayMaker: the PlayMakerFSM component and its Fsm. The states and their event
// transitions come from the host's part (AddState / AddTransition) instead of an FSM asset; each
// state runs one LogicalFlowAction (OnEnter on entry, OnUpdate each frame, OnExit on leaving), or
// PlayMaker's own actions such as Call Method or Load Level (AddCallState).
using System;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	[NonSerialized] Fsm fsm;

	public Fsm Fsm { get { if (fsm == null) fsm = new Fsm(); return fsm; } }
	public string ActiveStateName { get { return Fsm.ActiveState == null ? "" : Fsm.ActiveState.Name; } }

	/// <summary>Host side: adds a state that runs action (null: a state that only waits for an event).
	/// The first state added is the start state unless Fsm.StartState names another.</summary>
	public FsmState AddState(string name, LogicalFlowAction action)
	{
		if (action != null) action.fsmTarget = this;
		return Fsm.AddState(name, action);
	}

	/// <summary>Host side: a state whose actions are PlayMaker's own (Call Method, Load Level ...), given as
	/// calls: on entry it makes them in turn, then sends itself "FINISHED".</summary>
	public FsmState AddCallState(string name, params Action[] actions)
	{
		FsmState s = Fsm.AddState(name, null);
		s.onEnter = () =>
		{
			foreach (Action a in actions) a();
			SendEvent("FINISHED");
		};
		return s;
	}

	/// <summary>Host side: eventName moves fromState to toState; a null fromState makes a global
	/// transition, taken from any state that has no transition of its own for the event.</summary>
	public void AddTransition(string fromState, string eventName, string toState) { Fsm.AddTransition(fromState, eventName, toState); }

	public void SendEvent(string eventName) { Fsm.Event(eventName); }

	void Start() { Fsm.Start(); }
	void Update() { Fsm.Update(); }
}

namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		public string Name { get; private set; }
		public LogicalFlowAction Action { get; private set; }
		internal Action onEnter;
		internal FsmState(string name, LogicalFlowAction action) { Name = name; Action = action; }
	}

	/// <summary>Switches are queued: an event sent while a state is entered or left (a step calling
	/// GoNext in OnEnter) is taken once that switch is over.</summary>
	public class Fsm
	{
		readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
		readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
		readonly Queue<Func<FsmState>> pending = new Queue<Func<FsmState>>();
		bool started, switching;

		public string StartState;
		public FsmState ActiveState { get; private set; }
		public FsmState PreviousActiveState { get; private set; }

		internal FsmState AddState(string name, LogicalFlowAction action)
		{
			var s = new FsmState(name, action);
			states[name] = s;
			if (StartState == null) StartState = name;
			return s;
		}

		internal void AddTransition(string from, string eventName, string to)
		{
			if (from == null) globalTransitions[eventName] = to;
			else states[from].transitions[eventName] = to;
		}

		FsmState Find(string name)
		{
			FsmState s;
			if (name != null && states.TryGetValue(name, out s)) return s;
			if (name != null) Debug.LogWarning("FSM has no state " + name);
			return null;
		}

		/// <summary>Enters the start state, once; an event sent before the component's Start does it first.</summary>
		internal void Start()
		{
			if (started) return;
			started = true;
			Switch(() => Find(StartState));
		}

		internal void Update()
		{
			Start();
			if (ActiveState != null && ActiveState.Action) ActiveState.Action.OnUpdate();
		}

		/// <summary>Takes the transition of the active state for eventName, or the global one; an
		/// event with neither is ignored.</summary>
		public void Event(string eventName)
		{
			Start();
			Switch(() =>
			{
				string to;
				if (ActiveState != null && ActiveState.transitions.TryGetValue(eventName, out to)) return Find(to);
				return globalTransitions.TryGetValue(eventName, out to) ? Find(to) : null;
			});
		}

		public void GotoPreviousState()
		{
			Start();
			Switch(() => PreviousActiveState);
		}

		void Switch(Func<FsmState> target)
		{
			pending.Enqueue(target);
			if (switching) return;
			switching = true;
			try
			{
				while (pending.Count > 0)
				{
					FsmState next = pending.Dequeue()();
					if (next != null) Enter(next);
				}
			}
			finally
			{
				switching = false;
				pending.Clear();
			}
		}

		void Enter(FsmState next)
		{
			FsmState last = ActiveState;
			// OnExit runs even for a destroyed step (its scene was unloaded), as Lobby.OnExit expects.
			if (last != null && (object)last.Action != null) last.Action.OnExit();
			PreviousActiveState = last;
			ActiveState = next;
			if (next.Action) next.Action.OnEnter();
			if (next.onEnter != null) next.onEnter();
		}
	}
}
