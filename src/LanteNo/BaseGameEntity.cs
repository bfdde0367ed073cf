/*
 * Gives each game entity a sequential ID, a state machine and a running timer, and registers it
 * with the shared EntityManager on Awake, removing it from every channel on OnDestroy. Update,
 * FixedUpdate and incoming telegrams are forwarded to the state machine, so subclass overrides
 * must call the base versions to keep states running.
 */
using UnityEngine;

namespace LanteNo
{
    public abstract class BaseGameEntity : MonoBehaviour
    {
        int mID;

        public int ID { get { return mID; } }

        /// <summary>
        /// Shared by all entities: each Awake takes the current value and then increments it, so
        /// IDs start at 0 and rise by one.
        /// </summary>
        static int sNextValidID = 0;

        protected EntityType mType;

        public bool Tagged { get { return mTag; } }

        protected bool mTag;

        protected bool mReadyForTriggerUpdate;

        protected bool mAlive;

        /// the finite state machine this entity uses
        protected StateMachine mFSM;
        public StateMachine FSM { get { return mFSM; } }

        protected float mTime;

        protected BaseGameEntity() { }

        public virtual void Awake()
        {
            mType = EntityType.DEFAULT_ENTITY_TYPE;
            mID = NextValidID();
            mFSM = new StateMachine(this);
            EntityManager.Instance().RegisterEntity(this);
        }

        public virtual void Start()
        {
            mTag = false;
            mReadyForTriggerUpdate = false;
            mAlive = true;
            // The timer starts at 30 rather than 0, so two seconds after Start, with no ResetTimer
            // call, GetTime returns 32.
            mTime = 30.0f;
        }

        public virtual void Update()
        {
            mTime += Time.deltaTime;
            mFSM.Update();
        }

        public virtual void FixedUpdate()
        {
            mFSM.FixedUpdate();
        }

        void OnDestroy()
        {
            EntityManager.Instance().UnregisterEntity(this);
        }

        int NextValidID()
        {
            return sNextValidID++;
        }

        public virtual bool HandleMessage(Telegram msg)
        {
            return mFSM.HandleMessage(msg);
        }

        public static int GetNextValidID()
        {
            return sNextValidID;
        }

        /// <summary>
        /// If entities are still registered after a reset, a new entity can reuse an ID, and the
        /// Dictionary.Add in RegisterEntity then throws.
        /// </summary>
        public static void ResetNextValidID()
        {
            sNextValidID = 0;
        }

        public void Tag()
        {
            mTag = true;
        }

        public void UnTag()
        {
            mTag = false;
        }

        public float GetTime()
        {
            return mTime;
        }

        public void ResetTimer()
        {
            mTime = 0;
        }

        public EntityType GetEntityType()
        {
            return mType;
        }

        public virtual void ChangeState(State newState)
        {
            mFSM.ChangeState(newState);
        }

        public void RevertToPreviousState()
        {
            mFSM.RevertToPreviousState();
        }

    }
}
