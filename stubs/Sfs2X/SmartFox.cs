// Stand-in for the SmartFoxServer 2X C# client API (class Sfs2X.SmartFox), written for this project.
// Send hands each request to the in-process SfsServer at once; what the server answers is queued on the
// targeted clients and dispatched by their ProcessEvents() (or at once when ThreadSafeMode is false).
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly List<BaseEvent> queue = new List<BaseEvent>();
		readonly Dictionary<int, User> users = new Dictionary<int, User>();
		internal Session session;

		public SmartFox()
		{
			ThreadSafeMode = true;
			UserManager = new UserManager(this);
		}

		public bool ThreadSafeMode { get; set; }
		public bool IsConnected { get { return session != null; } }
		public User MySelf { get; internal set; }
		public Room LastJoinedRoom { get; internal set; }
		public UserManager UserManager { get; private set; }
		public string CurrentIp { get; internal set; }

		public string HttpUploadURI
		{
			get { return session == null ? null : "http://127.0.0.1:" + SfsServer.HttpPort + "/BlueBox/SFS2XFileUpload?sessHashId=" + session.Token; }
		}

		public void Connect(ConfigData cfg)
		{
			SfsServer.Connect(this, cfg.Host);
		}

		public void Disconnect()
		{
			SfsServer.Disconnect(this);
		}

		public void InitUDP(string udpHost, int udpPort)
		{
			Enqueue(SFSEvent.UDP_INIT, new Dictionary<string, object> { { "success", true } });
		}

		public void Send(IRequest request)
		{
			SfsServer.Handle(this, request);
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(eventType, out list))
				listeners[eventType] = list = new List<EventListenerDelegate>();
			list.Add(listener);
		}

		public void RemoveEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (listeners.TryGetValue(eventType, out list))
				list.Remove(listener);
		}

		public void RemoveAllEventListeners()
		{
			listeners.Clear();
		}

		// Dispatches the events queued before this call; those raised meanwhile wait for the next call.
		public void ProcessEvents()
		{
			BaseEvent[] events;
			lock (queue)
			{
				events = queue.ToArray();
				queue.Clear();
			}
			foreach (BaseEvent evt in events)
				Dispatch(evt);
		}

		internal void Enqueue(string type, Dictionary<string, object> args)
		{
			BaseEvent evt = new SFSEvent(type, args);
			if (!ThreadSafeMode)
			{
				Dispatch(evt);
				return;
			}
			lock (queue)
				queue.Add(evt);
		}

		internal void ClearQueue()
		{
			lock (queue)
				queue.Clear();
		}

		// This client's User for a server-side user (one instance per id).
		internal User UserOf(Session s)
		{
			User u;
			if (!users.TryGetValue(s.Id, out u))
				users[s.Id] = u = new User(s.Id, s.Name, s == session);
			return u;
		}

		void Dispatch(BaseEvent evt)
		{
			List<EventListenerDelegate> list;
			if (!listeners.TryGetValue(evt.Type, out list))
				return;
			foreach (EventListenerDelegate listener in list.ToArray())
			{
				try
				{
					listener(evt);
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.LogException(ex); // as Unity logs a script's exception
				}
			}
		}
	}
}
