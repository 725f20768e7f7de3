// Stand-in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events). An event keeps
// the listeners added at run time and calls them in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	/// <summary>The listener list shared by the event types; Invoke walks a copy, so listeners may change it.</summary>
	[Serializable]
	public abstract class UnityEventBase<TAction> where TAction : Delegate
	{
		[NonSerialized] List<TAction> calls = new List<TAction>();
		List<TAction> Calls { get { return calls ?? (calls = new List<TAction>()); } }
		public void AddListener(TAction call) { if (call != null) Calls.Add(call); }
		public void RemoveListener(TAction call) { Calls.Remove(call); }
		public void RemoveAllListeners() { Calls.Clear(); }
		protected TAction[] Listeners() { return Calls.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
	{
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Listeners()) a(arg0, arg1, arg2); }
	}
}
