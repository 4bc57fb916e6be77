using System;
using System.Collections.Generic;

/// <summary>
/// An object whose behaviour the state machine drives.
/// </summary>
public interface ITFSMClient {
	TFSMState CurrentState { get; set; }
	TFSMState PreviousState { get; set; }
}

/// <summary>
/// One state: prepared on entry, executed on each tick (returning the next state's type, or null
/// to stay), told when it is left.
/// </summary>
public abstract class TFSMState {
	public abstract void PrepareToExecute (ITFSMClient obj);
	public abstract Type ExecuteStateLogic (ITFSMClient obj);
	public abstract void ExecutionDone (ITFSMClient obj);
}

/// <summary>
/// The states registered for each client type, and the moves between them.
/// </summary>
public class TFSM {
	static TFSM instance;
	public static TFSM Instance {
		get {
			if (instance == null) {
				instance = new TFSM();
			}
			return instance;
		}
	}

	Dictionary<(Type, Type), TFSMState> states = new Dictionary<(Type, Type), TFSMState>();

	public void RegisterState<T> (Type clientType) where T : TFSMState, new() {
		states[(clientType, typeof(T))] = new T();
	}

	public void SetState (ITFSMClient client, Type stateType) {
		if (client.CurrentState != null) {
			client.CurrentState.ExecutionDone(client);
		}
		client.PreviousState = client.CurrentState;
		client.CurrentState = states[(client.GetType(), stateType)];
		client.CurrentState.PrepareToExecute(client);
	}

	public void Execute (ITFSMClient client) {
		Type next = client.CurrentState.ExecuteStateLogic(client);
		if (next != null) {
			SetState(client, next);
		}
	}
}
