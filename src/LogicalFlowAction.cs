using UnityEngine;

/// <summary>
/// A step of a flow (Logo, Lobby, GameStart, Gaming, ...) that a PlayMakerFSM steps through: the
/// FSM calls OnEnter when the step's state is entered, OnUpdate every frame while it is active and
/// OnExit when it is left. A step moves the flow on with GoNext, which sends the FSM the event
/// "Next", and back with GoPrevious, which returns to the state that was active before.
/// </summary>
public class LogicalFlowAction : MonoBehaviour
{
	/// <summary>
	/// The step entered last. It stays set while the FSM is in states without a step of their own,
	/// so a dialog of that step (the pause box) can still move it on.
	/// </summary>
	public static LogicalFlowAction currentCaller;

	/// <summary>The state machine that steps this action; PlayMakerFSM.AddState sets it.</summary>
	public PlayMakerFSM fsmTarget;

	public virtual void OnEnter()
	{
		currentCaller = this;
	}

	/// <summary>Called every frame while the step is active; a step without per-frame work keeps this.</summary>
	public virtual void OnUpdate()
	{
	}

	public virtual void OnExit()
	{
		// A GoNext still waiting on Invoke must not move on the step that comes after this one.
		CancelInvoke("GoNext");
	}

	public void GoNext()
	{
		fsmTarget.SendEvent("Next");
	}

	public void GoPrevious()
	{
		fsmTarget.Fsm.GotoPreviousState();
	}
}
