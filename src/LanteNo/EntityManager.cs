using System.Collections.Generic;

namespace LanteNo
{
    /// <summary>
    /// Single shared registry of live entities, grouped by message channel and keyed by entity ID
    /// inside each channel.
    /// </summary>
    public class EntityManager
    {
        public EntityManager() { }

        static EntityManager sInstance = new EntityManager();

        public static EntityManager Instance()
        {
            return sInstance;
        }

        //this map houses all of the entities used in the game, grouped by messaging channel
        Dictionary<MessageChannel, Dictionary<int, BaseGameEntity>> mEntityMap = new Dictionary<MessageChannel, Dictionary<int, BaseGameEntity>>();

        /// <summary>
        /// Default messaging channel is BROADCAST
        /// This method registers the entity with the Broadcast channel using its ID
        /// </summary>
        public void RegisterEntity(BaseGameEntity newEntity)
        {
            RegisterEntity(MessageChannel.BROADCAST_CHANNEL, newEntity);
        }

        /// <summary>
        /// This method registers the entity with a specified channel using its ID
        /// </summary>
        public void RegisterEntity(MessageChannel channel, BaseGameEntity newEntity)
        {
            if (!mEntityMap.ContainsKey(channel))
            {
                mEntityMap.Add(channel, new Dictionary<int, BaseGameEntity>());
            }

            // Dictionary.Add throws on a duplicate ID, so an entity can only be registered once
            // per channel.
            mEntityMap[channel].Add(newEntity.ID, newEntity);
        }

        //returns the entity with the ID given as a parameter
        public BaseGameEntity GetEntityFromID(int id)
        {
            //find the entity
            if(mEntityMap.ContainsKey(MessageChannel.BROADCAST_CHANNEL) && mEntityMap[MessageChannel.BROADCAST_CHANNEL].ContainsKey(id))
            {
                // Only the broadcast channel is searched, so an entity registered only on another
                // channel returns null here.
                return mEntityMap[MessageChannel.BROADCAST_CHANNEL][id];
            }

            return null;
        }

        //returns the entity with the ID given as a parameter, from the given channel
        public BaseGameEntity GetEntityFromID(MessageChannel channel, int id)
        {
            if(mEntityMap.ContainsKey(channel) && mEntityMap[channel].ContainsKey(id))
            {
                return mEntityMap[channel][id];
            }

            return null;
        }

        /// <summary>
        /// Removes entity from the map of every channel based on its id
        /// </summary>
        /// <param name="pEntity"></param>
        public void UnregisterEntity(BaseGameEntity pEntity)
        {
            // Removes the entity from every channel, since it may have been registered on several.
            foreach(Dictionary<int, BaseGameEntity> entityDict in mEntityMap.Values)
            {
                if(entityDict.ContainsKey(pEntity.ID))
                {
                    entityDict.Remove(pEntity.ID);
                }
            }
        }

        public void UnregisterEntity(MessageChannel channel, BaseGameEntity pEntity)
        {
            if(mEntityMap.ContainsKey(channel) && mEntityMap[channel].ContainsKey(pEntity.ID))
            {
                mEntityMap[channel].Remove(pEntity.ID);
            }
        }

        /// <summary>
        /// Use this method to reset the EntityManager by clearing the entity map
        /// </summary>
        public void Reset()
        {
            // Drops every channel, including broadcast; entities still alive are no longer found
            // by ID until registered again.
            mEntityMap.Clear();
        }

        /// <summary>
        /// Use this method to reset the EntityManager by clearing the entity map of a specific channel
        /// </summary>
        public void Reset(MessageChannel channel)
        {
            if(mEntityMap.ContainsKey(channel))
            {
                // Empties the channel but keeps its entry, so later registrations reuse the same
                // inner map.
                mEntityMap[channel].Clear();
            }
        }

        /// <summary>
        /// Useful for EntityManagerTester
        /// </summary>
        /// <returns></returns>
        public List<BaseGameEntity> GetListOfEntities()
        {
            if (!mEntityMap.ContainsKey(MessageChannel.BROADCAST_CHANNEL))
            {
                return new List<BaseGameEntity>();
            }

            // Returns a copy, so callers may register or unregister entities while iterating the
            // result.
            return new List<BaseGameEntity>(mEntityMap[MessageChannel.BROADCAST_CHANNEL].Values);
        }

        /// <summary>
        /// Useful for EntityManagerTester
        /// </summary>
        public List<BaseGameEntity> GetListOfEntities(MessageChannel channel)
        {
            if (mEntityMap.ContainsKey(channel))
            {
                return new List<BaseGameEntity>(mEntityMap[channel].Values);
            }

            return new List<BaseGameEntity>();
        }
    }
}
