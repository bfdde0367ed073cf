using System;
using UnityEngine;

namespace LanteNo
{
  /// <summary>
  /// A state holds behaviour for an entity. The entity is passed into every call, so one state
  /// instance can serve many owners.
  /// </summary>
  public abstract class  State
	{
  	public abstract void Enter(BaseGameEntity entity);
  	public abstract void Execute(BaseGameEntity entity);
        public abstract void ExecuteInFixedUpdate(BaseGameEntity entity);
  	public abstract void Exit(BaseGameEntity entity);
  	public abstract bool OnMessage(BaseGameEntity entity, Telegram message);
	}
		
	/// <summary>
	/// Runs a global state alongside the current one; both may be null until assigned.
	/// </summary>
	public class StateMachine
	{
  	//a pointer to the owner of this instance
  	private BaseGameEntity owner = null;

  	//a pointer to the current state
  	private State mCurrentState = null;
  
  	//a record of the last state the owner was in  
  	private State mPreviousState = null;
  
  	//this s called every update cycle from BaseGameEntity::Update
		private State mGlobalState = null;

  	public StateMachine(BaseGameEntity owner)
  	{
  		this.owner = owner;
  		mCurrentState = null;
  		mPreviousState = null;
  		mGlobalState = null;
  	}
  
		//use these methods to initialize the FSM
		public State CurrentState { get { return mCurrentState; } set {mCurrentState = value;}}
		/// <summary>
		/// Setting states through these properties calls no Enter or Exit; use ChangeState for
		/// transitions.
		/// </summary>
		public State GlobalState { get {return mGlobalState;} set { mGlobalState = value;}}
		public State PreviousState { get {return mPreviousState;} set {mPreviousState = value;}}

  	//call this to update the FSM
  	public void Update()
  	{
  		//if a global state exists, call its execute method, else do nothing
  		if (mGlobalState != null)
  		{ 
  			// The global state runs before the current state every frame.
  			mGlobalState.Execute(owner);
  		
  		}
  		//same for the current state
  		if (mCurrentState != null) 
  		{ 
  			mCurrentState.Execute(owner); 
  		}
  	}

        //call this to update the FSM
        public void FixedUpdate()
        {
            //if a global state exists, call its execute method, else do nothing
            if (mGlobalState != null)
            {
                mGlobalState.ExecuteInFixedUpdate(owner);

            }
            //same for the current state
            if (mCurrentState != null)
            {
                mCurrentState.ExecuteInFixedUpdate(owner);
            }
        }

  	/// <summary>
  	/// The current state gets the first chance; the global state only sees messages the current
  	/// state declines. Returns false when neither handles it.
  	/// </summary>
  	public bool HandleMessage(Telegram msg)
  	{
    	//first see if the current state is valid and that it can handle the message
    	if (mCurrentState != null && mCurrentState.OnMessage(owner, msg))
    	{
    		return true;
    	}
    	//if not, and if a global state has been implemented, send the message to the global state
    	if (mGlobalState != null && mGlobalState.OnMessage(owner, msg))
    	{
    		return true;
    	}
    	return false;
  	}

  	//this method changes the current state to the new state. 
  	public void ChangeState(State newState)
  	{         
    	// Logs and leaves the current state as it is.
    	if (newState == null)
    	{
    		Debug.LogError("Trying to assign a null state to current");
    		return;
    	}

    //keep a record of the previous state
    mPreviousState = mCurrentState;
    
    //call the exit method of the existing state
    if (mCurrentState != null)
    {
    	// The previous state is recorded first, then Exit on the old state runs before Enter on
    	// the new one.
    	mCurrentState.Exit(owner);
    }
    //change state to the new state
    mCurrentState = newState;
    
    //call the entry method of the new state
    mCurrentState.Enter(owner);
  	}

  	//revert back to the previous state
  	public void RevertToPreviousState()
  	{
    	// Swaps current and previous, so calling it twice returns to the starting state.
    	ChangeState(mPreviousState);
  	}

  	/// <summary>
  	/// Compares the exact runtime type; subclasses of the given type do not match.
  	/// </summary>
  	public bool IsInState(Type state)
  	{
  		if (mCurrentState == null)
    	{
    		return false;
    	}
    	if (mCurrentState.GetType() == state)
    	{
       		return true;
       	}
    	return false;
    }

  	/// <summary>
  	/// Matches by type, not by instance; state must not be null.
  	/// </summary>
  	public bool WasInState(State state)
  	{
    	if (mPreviousState == null)
    	{
    		return false;
    	}
    	if (mPreviousState.GetType() == state.GetType())
    	{
    		return true;
    	}
   		return false;
  	}
  
  	//only ever used during debugging to grab the name of the current state
  	private string GetNameOfCurrentState()
  	{
  		// Throws if no current state is set.
  		return mCurrentState.GetType().Name;
  	}
	}
}
