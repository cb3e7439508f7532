/*
 * Lets a thread block until the reply for a numbered request arrives. A caller takes an id from
 * Alloc, sends a request carrying it, then waits with WaitOne or a WaitFinal-based helper. The
 * receiving side calls Trigger with the reply, whose embedded reply id selects the waiter. Waiters
 * are recycled: Free returns one to the free table, and Alloc reuses it before creating another.
 */
using System.Collections;
using System.Threading;

namespace TcpCommunication
{
public class WaitPool 
{
	/// <summary>
	/// Holds one reply slot and an auto-reset event; Trigger stores the reply before Set, so the
	/// woken thread reads it.
	/// </summary>
	private class Waiter
	{
		private byte[]			_replyMessage = null;
		private AutoResetEvent	_event = new AutoResetEvent(false);
		
		public void WaitOne()
		{
			_event.WaitOne();
		}
		
		public void Set()
		{
			_event.Set();
		}
		
		public void Reset()
		{
			_event.Reset();
		}

		public byte[] ReplyMessage
		{
			set {_replyMessage = value;}
			get {return _replyMessage;}
		}
	}
	
	private int			 _lastWaiterId = 0;
	
	private Hashtable	 _FreeWaiters = new Hashtable();
	private	Hashtable	 _BusyWaiters = new Hashtable();
	
	/// <summary>
	/// Used as a mutex: it starts signaled, and every path Sets it again. It is not reentrant, so
	/// no method calls another while holding it.
	/// </summary>
	private AutoResetEvent _lock = new AutoResetEvent(true);
	
	public WaitPool()
	{
	}
	
	/// <summary>
	/// Reuses any free waiter and resets its event, so a signal left from an earlier use cannot
	/// release the next wait at once. Otherwise it creates a new id, starting at 1.
	/// </summary>
	public int Alloc()
	{
		int waitId = 0;
		_lock.WaitOne();
		System.Collections.IDictionaryEnumerator en = _FreeWaiters.GetEnumerator();
		if (en.MoveNext())
		{
			System.Collections.DictionaryEntry de = (System.Collections.DictionaryEntry)en.Current;
			_BusyWaiters.Add(de.Key, de.Value);
			_FreeWaiters.Remove(de.Key);
			((Waiter)de.Value).Reset();
			waitId = (int)de.Key;
		}
		else
		{
			waitId = ++_lastWaiterId;
			_BusyWaiters.Add(waitId, new Waiter());
		}
		_lock.Set();
		return waitId;
	}
	
	/// <summary>
	/// Returns null at once for an id that is not allocated; otherwise releases _lock before
	/// blocking, so Trigger can get in.
	/// </summary>
	public byte[] WaitOne(int waitId)
	{
		byte[] replyMessage = null;
		_lock.WaitOne();
		if (_BusyWaiters.ContainsKey(waitId))
		{
			Waiter waiter = (Waiter)_BusyWaiters[waitId];
			_lock.Set();
			waiter.WaitOne();
			replyMessage = waiter.ReplyMessage;
		}
		else
		{
			_lock.Set();
		}
		return replyMessage;
	}
	
	private void Trigger(int waitId, byte[] message)
	{
		_lock.WaitOne();
		if (_BusyWaiters.ContainsKey(waitId))
		{
			Waiter waiter = (Waiter)_BusyWaiters[waitId];
			waiter.ReplyMessage = message;
			_lock.Set();
			waiter.Set();
		}
		else
		{
			_lock.Set();
		}
	}
	
	public void Trigger(int waitId)
	{
		Trigger(waitId, null);
	}

	/// <summary>
	/// Reads the reply id from byte offset 2 of the reply; a reply for an unknown or freed id is
	/// ignored.
	/// </summary>
	public void Trigger(byte[] replyMessage)
	{
		int pos = 2;
		int waitId = BaseConverter.DeserializeReplyId(replyMessage, ref pos);
		Trigger(waitId, replyMessage);
	}

	/// <summary>
	/// Copies the ids first and triggers after releasing _lock, because Trigger takes _lock itself;
	/// woken waiters get a null reply.
	/// </summary>
	public void TriggerAll()
	{
		ArrayList waitIds = new ArrayList();

		_lock.WaitOne();
		
		foreach (int id in _BusyWaiters.Keys)
		{
			waitIds.Add(id);
		}
		_lock.Set();

		foreach (int id in waitIds)
		{
			Trigger(id);
		}
	}
	
	public void Free(int waitId)
	{
		_lock.WaitOne();
		if (_BusyWaiters.ContainsKey(waitId))
		{
			Waiter waiter = (Waiter)_BusyWaiters[waitId];
			waiter.ReplyMessage = null;
			_FreeWaiters.Add(waitId, waiter);
			_BusyWaiters.Remove(waitId);
			_lock.Set();
		}
		else
		{
			_lock.Set();
		}
	}
	
	public byte[] WaitFinal(int waitId)
	{
		byte[] replyMessage = WaitOne(waitId);
		Free(waitId);
		return replyMessage;
	}

	/// <summary>
	/// Reads the value from offset 6; a wait ended without a reply gives null here and 0 in
	/// WaitInt32 and WaitUInt32.
	/// </summary>
	public string WaitString(int waitId)
	{
		byte[] replyValue = WaitFinal(waitId);
		int pos = 6;
		return (null == replyValue) ? null : BaseConverter.DeserializeString(replyValue, ref pos);
	}

	public int WaitInt32(int waitId)
	{
		byte[] replyValue = WaitFinal(waitId);
		int pos = 6;
		return (null == replyValue) ? 0 : BaseConverter.DeserializeInt32(replyValue, ref pos);
	}

	public uint WaitUInt32(int waitId)
	{
		byte[] replyValue = WaitFinal(waitId);
		int pos = 6;
		return (null == replyValue) ? 0 : BaseConverter.DeserializeUInt32(replyValue, ref pos);
	}
}
}
