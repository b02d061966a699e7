/*
 * A MonoBehaviour base for state machines: Start creates the state list and calls InitStates,
 * where subclasses register states; Update runs the current state each frame, and OnDestroy frees
 * every registered state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractFSMBehaviour : MonoBehaviour, IFSM, IDrawableGizmos
{
	public bool enableGizmos;

	public bool EnableGizmos
	{
		get
		{
			return enableGizmos;
		}
		set
		{
			enableGizmos = value;
		}
	}

	protected IState currentState;
	private List<IState> states;
	private GUIStyle guiStyle;

	public virtual void InitStates(){
		
	}

	/// <summary>
	/// Skips a state whose Id equals one already registered; calling this before Start throws,
	/// since the list is still null.
	/// </summary>
	public virtual void RegisterState(IState state){
		foreach(var s in states){
			if (s.Id.Equals(state.Id))
				return;
		}
		states.Add(state);
	}

	public virtual void SwitchState(IState state){
		if (state == currentState)
			return;
		if (currentState == null){
			currentState = state;
			currentState.EnterState();
		}else{
			currentState.ExitState();
			currentState = state;
			currentState.EnterState();
		}
	}

	public virtual void DestroyStates(){
		if (states == null || states.Count == 0)
			return;
		foreach(var state in states){
			state.FreeState();
		}
	}

	public virtual void Update(){
		if (currentState != null){
			currentState.RunState();
		}
	}

	public virtual void Start(){
		states = new List<IState>();
		InitStates();
		guiStyle = new GUIStyle();
	}

	public virtual void OnDestroy(){
		DestroyStates();
	}

	public virtual void OnDrawGizmos(){

	}
}
