using UnityEngine;
using System.Collections.Generic;

namespace LanteNo
{
	/// <summary>
	/// Single shared dispatcher that sends telegrams now or queues them by dispatch time.
	/// </summary>
	public class MessageDispatcher
	{
		public const double SEND_MSG_IMMEDIATELY = 0.0;
		public const object NO_ADDITIONAL_INFO   = null;
		public const int SENDER_ID_IRRELEVANT    = -1;
		
		private MessageDispatcher ()
		{
			priorityQ = new List<Telegram>();
		}
		
		private static MessageDispatcher instance = new MessageDispatcher();
	
		private List<Telegram> priorityQ;

		private void Discharge(ref BaseGameEntity pReceiver, Telegram msg)
		{
			if (!pReceiver.HandleMessage(msg))
			{
			}
		}

		public static MessageDispatcher Instance()
		{
			return instance;
		}

		/// <summary>
		/// Receivers not found by id are dropped silently, for immediate and delayed sends alike.
		/// </summary>
		public void DispatchMessage(double delay, int sender, int receiver, MessageType msg, object extraInfo)
		{
			//get a pointer to the receiver
        	BaseGameEntity pReceiver = EntityManager.Instance().GetEntityFromID(receiver);

			//make sure the receiver is valid
			if (pReceiver == null)
			{
				return;
			}

			//create the telegram
			Telegram telegram = new Telegram(0, sender, receiver, msg, extraInfo);

			//if there is no delay, route telegram immediately                       
			if (delay <= 0.0)               
			{
				//send the telegram to the recipient
				Discharge(ref pReceiver, telegram);  
			}

			//else calculate the time when the telegram should be dispatched
			else
			{
				double currentTime = Time.time;

				// Absolute game time; a 2 s delay at Time.time 10 is due at 12.
				telegram.DispatchTime = currentTime + delay;

				//and put it in the queue
				priorityQ.Add(telegram);

		  	}
		}

		public void DispatchMessage(double delay, int sender, int receiver, MessageType msg, object extraInfo, MessageChannel channel)
		{
			//get a pointer to the receiver, on the channel
        	BaseGameEntity pReceiver = EntityManager.Instance().GetEntityFromID(channel, receiver);

			//make sure the receiver is valid
			if (pReceiver == null)
			{
				return;
			}

			//create the telegram
			Telegram telegram = new Telegram(0, sender, receiver, msg, extraInfo, channel);

			//if there is no delay, route telegram immediately                       
			if (delay <= 0.0)               
			{
				//send the telegram to the recipient
				Discharge(ref pReceiver, telegram);  
			}

			//else calculate the time when the telegram should be dispatched
			else
			{
				double currentTime = Time.time;

				telegram.DispatchTime = currentTime + delay;

				//and put it in the queue
				priorityQ.Add(telegram);

		  	}
		}

		/// <summary>
		/// Sends to every entity of the given type, optionally skipping the sender.
		/// </summary>
		public void DispatchMessage(double		 delay,
									int			 sender,
									EntityType	 receiversType,
									MessageType	 msg,
									object		 extraInfo,
									bool		 includeSender)
		{
			//get all entities on the receiver's type
			List<BaseGameEntity> entities = EntityManager.Instance().GetListOfEntities();

			//for each entity on the list check if it is of the given type, if yes, send the message
			foreach(BaseGameEntity entity in entities)
			{
				if(entity.GetEntityType() == receiversType)
				{
					if(entity.ID == sender && !includeSender)
					{
						continue;
					}
					else
					{
						// Goes through the overload without a channel, so the telegram uses the
						// broadcast channel.
						DispatchMessage(delay, sender, entity.ID, msg, extraInfo);	
					}
						
				}
			}
		}

		public void DispatchMessage(double		 delay,
									int			 sender,
									MessageType	 msg,
									object		 extraInfo,
									bool		 includeSender,
									MessageChannel channel)
		{
			//get all entities on the given channel
			List<BaseGameEntity> entities = EntityManager.Instance().GetListOfEntities(channel);

			//send the message to each entity on the list
			foreach(BaseGameEntity entity in entities)
			{
				if(entity.ID == sender && !includeSender)
				{
					continue;
				}
				else
				{
					// Each telegram carries the channel, so its receiver is found there.
					DispatchMessage(delay, sender, entity.ID, msg, extraInfo, channel);	
				}
			}
		}

		public void DispatchMessage(int receiver, MessageType message)
		{
			DispatchMessage(SEND_MSG_IMMEDIATELY,
							SENDER_ID_IRRELEVANT,
                            receiver,
                            message,
                            NO_ADDITIONAL_INFO);
		}

		public void DispatchMessage(int receiver, MessageType message, object extraInfo)
		{
			DispatchMessage(SEND_MSG_IMMEDIATELY,
							SENDER_ID_IRRELEVANT,
                            receiver,
                            message,
                            extraInfo);
		}

		public void DispatchMessage(MessageType message, object extraInfo, MessageChannel channel)
		{
			// Sent to every entity on the channel.
			DispatchMessage(SEND_MSG_IMMEDIATELY,
							SENDER_ID_IRRELEVANT,
                            message,
                            extraInfo,
                            true,
                            channel);
		}

		/// <summary>
		/// Delivers queued telegrams whose time has passed; call once per frame.
		/// </summary>
		public void DispatchDelayedMessages()
		{
			double currentTime = Time.time;

			TelegramComparer<Telegram> cmp = new TelegramComparer<Telegram>();
			priorityQ.Sort(cmp);
			List<Telegram> telegrams = new List<Telegram>(priorityQ);

			// The loop stops at the first telegram not yet due, relying on ascending sort by time.
			while((telegrams.Count > 0) && 
				(telegrams[0].DispatchTime < currentTime) &&
				(telegrams[0].DispatchTime > 0))
			{
				Telegram t = telegrams[0];

				// Get a pointer to the receiving Entity, on the telegram's channel
				BaseGameEntity pReceiver = EntityManager.Instance().GetEntityFromID(t.Channel, t.Receiver);

				// Send the Telegram to the Entity, unless it is gone since the telegram was sent
				if (pReceiver != null)
				{
					Discharge(ref pReceiver, t);
				}

				// Remove it from the queue, sorted the same way, so it is the first there too
				priorityQ.RemoveAt(0);
				telegrams.RemoveAt(0);
			}
		}
	}
	
	/// <summary>
	/// One message between entities, with delivery time, sender, receiver and optional extra data.
	/// </summary>
	public class Telegram
	{
		/// <summary>
		/// Telegrams whose times differ by less than a quarter second count as equal.
		/// </summary>
		private const double smallestDelay = 0.25;
		
		private int sender;
		private int receiver;
		private MessageType message;
		/** 
		 * Value to be worked out by the dispatcher, considering the delay.
		 **/
		private double dispatchTime;
		private object extraInfo;
		
		private MessageChannel channel;
		
		public int Sender { get { return sender; } set { sender = value; } }
		public int Receiver { get { return receiver; } set { receiver = value; } }
		public MessageType Message { get { return message; } set { message = value; } }
		public double DispatchTime { get { return dispatchTime; } set { dispatchTime = value; } }
		public object ExtraInfo { get { return extraInfo; } set { extraInfo = value; } }
		public MessageChannel Channel { get { return channel; } }
		
		public Telegram(double pDispatchTime, int pSender, int pReceiver, MessageType pMessage, object pExtraInfo)
		: this (pDispatchTime, pSender, pReceiver, pMessage, pExtraInfo, MessageChannel.BROADCAST_CHANNEL)
		{}
		
		public Telegram(double pDispatchTime, 
						int pSender, 
						int pReceiver, 
						MessageType pMessage, 
						object pExtraInfo, 
						MessageChannel pChannel
						)
		{
			sender = pSender;
			receiver = pReceiver;
			message = pMessage;
			dispatchTime = pDispatchTime;
			extraInfo = pExtraInfo;

			channel = pChannel;
		}
		
		/// <summary>
		/// Default telegram has time, sender and receiver all -1 and no message.
		/// </summary>
		public Telegram()
		: this (-1, -1, -1, MessageType.NO_MESSAGE, null)
		{}
		
		public override bool Equals(object pMsg)
		{
			// The cast means comparing with a non-Telegram throws.
			Telegram pMsg2 = (Telegram)pMsg;
			
			return 	System.Math.Abs(DispatchTime - pMsg2.DispatchTime) < smallestDelay &&
					Sender == pMsg2.Sender &&
					Receiver == pMsg2.Receiver &&
					Message == pMsg2.Message;
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public static bool operator ==(Telegram msg1, Telegram msg2)
		{
			return msg1.Equals(msg2);
		}
		
		public static bool operator !=(Telegram msg1, Telegram msg2)
		{
			return !msg1.Equals(msg2);
		}

		public static bool operator <(Telegram msg1, Telegram msg2)
		{
			// Equal telegrams order neither way, so ones within 0.25 s of each other are not less
			// or greater.
			if(msg1 == msg2)
				return false;
			
			return msg1.DispatchTime < msg2.DispatchTime;
		}

		public static bool operator >(Telegram msg1, Telegram msg2)
		{
			if(msg1 == msg2)
				return false;
			
			return msg1.DispatchTime > msg2.DispatchTime;
		}
	}
}
