/*
 * Wraps one connected socket. Outgoing data blocks are framed with a length prefix and sent under
 * a lock, with retries on would-block. One asynchronous receive stays outstanding, and its
 * callback reassembles frames through TcpSerialization. Decoded messages marked Immediate are
 * delivered on the receive callback thread; the rest go through a queue to one dedicated thread
 * that delivers them in arrival order. A timer sends a keep-alive every 8 seconds. Any send,
 * receive or keep-alive failure ends in ShutDown, which cleans up once, raises Disconnected with
 * this connection's id and wakes the delivery thread so it can exit.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using System.Text;

namespace TcpCommunication
{
/// <summary>
/// Supplies a communication functionality
/// using system.Net.Sockets.Socket, using asynchronous communication.
/// By establishing a connection, this class starts listening for incoming messages.
/// Immediate messages are handled in the receive callback; all other messages are queued
/// and handled by a single thread.
/// </summary>
internal class TcpCommunication
{
	#region consts
	/// <summary>
	/// Only one BeginReceive at a time fills this buffer, and DecodeMessages copies the bytes out
	/// before the next receive is posted.
	/// </summary>
	private const int		_ReceiveBufferSize = 16384;						//16k
	private const int		_SocketKeepAliveTimeout = 8000;				//msec. time between keepalive messages to avoid socket connection timeout.
	private const int		_SocketErrorWsaeWouldBlock = 10035;
	/// <summary>
	/// Together with the retry count this allows about 500 × 20 ms = 10 s of would-block waiting
	/// per message before Send gives up.
	/// </summary>
	private const int		_SendSocketSleepOnWouldBlock = 20;
	private const int		_SendSocketWouldBlockRetries = 500;
	private const int		_MessageLengthSize = 4;
	private const int		_SocketExceptionCodeRemoteDisconnect = 10054;
	#endregion

	private TcpSerialization		_tcpSerialization;

	private Socket					_clientSocket = null;
	private int						_id = 0;
	private byte[]					_receiveBuffer = new byte[_ReceiveBufferSize];
	private object					_syncLock = new object();				//lock access to statemachine
	private object					_sendLock = new object();				//lock access to socket and sendhandler
	/// <summary>
	/// Cleared once by ShutDown; volatile because the timer, the receive callback and the delivery
	/// thread read it without taking _syncLock.
	/// </summary>
	private volatile bool			_running = true;

	private Queue					_receivedMessageQueue = new Queue();	//received messages that are waiting to be handled
	private Queue					_receivedImmediateMessageQueue = new Queue();	//immediate received messages that are waiting to be handled
    private Thread                  _receivedMessageThread = null;          //single thread to process received messages
    /// <summary>
    /// Auto-reset, so several Sets before a wait collapse into one wake-up; ReceivedMessageThread
    /// makes up for this by setting it again after each delivered message.
    /// </summary>
    private AutoResetEvent          _receivedNewMessage = new AutoResetEvent(false);   //a new queued message arrived

	private System.Threading.Timer	_keepAliveTimer = null;
	private ILogger _logger = null;

	private int					_countReceivedMessages = 0;
	private int					_countSentMessages = 0;

	#region ctor
	/// <summary>
	/// The delivery thread starts here but blocks until the first queued message or ShutDown.
	/// Receiving begins only when the owner calls StartReceive after attaching its handlers.
	/// </summary>
	public TcpCommunication(Socket clientSocket, int id, ILogger logger)
	{
		_clientSocket = clientSocket;
		_id = id;
        _logger = logger;

		_tcpSerialization = new TcpSerialization();

		_receiveBuffer = new byte[_ReceiveBufferSize];

        _receivedMessageThread = new Thread(new ThreadStart(ReceivedMessageThread));
        _receivedMessageThread.Start();

		lock (_syncLock)
		{
			if (_running)
			{
				_keepAliveTimer = new System.Threading.Timer(new TimerCallback(OnKeepAliveTimer), null, _SocketKeepAliveTimeout, _SocketKeepAliveTimeout);
			}
		}
	}

	/// <summary>
	/// Sends a header-only keep-alive marked Immediate with reply id 0. Send already shuts down on
	/// failure; the ShutDown here also covers an exception thrown while building or sending, and a
	/// repeated ShutDown does no cleanup twice.
	/// </summary>
	private void OnKeepAliveTimer(object unused)
	{
		if (_running)
		{
			bool ok = false;
			try
			{
				byte[][] dataBlocks = {	BaseConverter.SerializeMessageType(TcpMessageType.KeepAlive),
										BaseConverter.SerializePriority(BaseConverter.Priority.Immediate),
										BaseConverter.SerializeReplyId(0)};
				ok = Send(dataBlocks);
			}
			catch (Exception ex)
			{
				SocketException sex = ex as SocketException;
				if (sex != null)
				{
					Log("OnKeepAliveTimer error: " + sex.ErrorCode + "    " + ex.ToString());
				}
				else
				{
					Log("OnKeepAliveTimer exception: " + ex.ToString());
				}
			}
			if (!ok)
			{
				ShutDown();
			}
		}
	}
	#endregion

	#region eventhandlers
	internal event TcpClientServer.DelOnMessageReceive MessageReceived;		

	internal event TcpClientServer.DelOnConnectionStateChange ConnectionStateChanged;
	#endregion

	#region receive
	/// <summary>
	/// Posts one asynchronous receive into _receiveBuffer. ReceiveCallback calls this again after
	/// decoding, so exactly one receive is pending while running. A failure to post shuts the
	/// connection down.
	/// </summary>
	internal void StartReceive()
	{
		if (_running)
		{
			try
			{
				_clientSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, System.Net.Sockets.SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
			}
			catch (Exception ex)
			{
				Log("Beginreceive failed with: " + ex.ToString());
				ShutDown();
			}
		}
	}
	#endregion

	#region Help
	/// <summary>
	/// Builds one frame: a 4-byte length that counts itself plus all blocks, followed by the blocks
	/// in order. Example: blocks of 3 and 5 bytes give length 12, with the blocks copied to offsets
	/// 4 and 7.
	/// </summary>
	internal byte[] AssembleMessage(params byte[][] dataBlocks)
	{
		int messageLength = _MessageLengthSize;
		foreach(byte[] dataBlock in dataBlocks)
		{
			messageLength +=  dataBlock.Length;
		}

		byte[] message = new byte[messageLength];

		BaseConverter.SerializeInt32(messageLength).CopyTo(message, 0);

		int startDst = _MessageLengthSize;

		foreach(byte[] dataBlock in dataBlocks)
		{
			dataBlock.CopyTo(message, startDst); 
			startDst += dataBlock.Length;
		}

		return message;
	}
	#endregion

	#region Send
	internal bool Send(params byte[][] dataBlocks)
	{
		byte[] message = AssembleMessage(dataBlocks);
		// When logging is on, this parses the frame just built, skipping the 4-byte length, and
		// counts sent messages; keep-alives are counted but not logged.
		if (_logger.Enabled)
		{
			_countSentMessages ++;
			int start;
			TcpMessageType messageType;
			start = _MessageLengthSize;
			messageType = BaseConverter.DeserializeMessageType(message, ref start);
			BaseConverter.DeserializePriority(message, ref start);
			if (messageType != TcpMessageType.KeepAlive)
			{
				StringBuilder sb = new StringBuilder("Send message(");
				sb.Append(messageType);
				sb.Append(") id(");
				sb.Append(BaseConverter.DeserializeReplyId(message, ref start));
				sb.Append(") in thread(");
				sb.Append(AppDomain.GetCurrentThreadId());
				sb.Append(") Messages sent(");
				sb.Append(_countSentMessages);
				sb.Append(")");
				Log(sb.ToString());
			}
		}

		bool ok = false;
		// Serializes writers (callers and the keep-alive timer) so frames from different threads
		// never interleave on the stream.
		lock (_sendLock)
		{
			if (_running)
			{
				ok = true;

				int count = 0;
				int len = 0;
				int retries = _SendSocketWouldBlockRetries;
				// Loops because a non-blocking Send may write only part of the frame; count holds
				// the bytes written so far.
				while (count < message.Length)
				{
					try 
					{
						len = _clientSocket.Send(message, count, message.Length - count, System.Net.Sockets.SocketFlags.None);
						count += len;
					}
					catch (Exception ex) 
					{
						SocketException sex = ex as SocketException;

						// Would-block means the socket cannot take more data yet: sleep 20 ms and
						// retry while retries remain. Any other error, or an exhausted retry
						// budget, fails the whole message.
						if ((sex != null) && (sex.ErrorCode == _SocketErrorWsaeWouldBlock) && (retries-- > 0))
						{
							Log("Send error: " + sex.ErrorCode + "    " + ex.ToString());
							Thread.Sleep(_SendSocketSleepOnWouldBlock);
						}
						else
						{
							if (sex != null)
							{
								Log("Send error: " + sex.ErrorCode + "    " + ex.ToString());
							}
							else
							{
								Log("Send exception: " + ex.ToString());
							}
							ok = false;
							break;
						}
					}

					// Also stops when the socket takes zero bytes after the retry budget is spent,
					// so the loop cannot spin forever.
					if ((len < 0) || ((len == 0) && (retries <= 0)))
					{
						ok = false;
						break;
					}
				}
			}
		}
		// ShutDown runs only after _sendLock has been released.
		if (!ok)
		{
			ShutDown();
		}

		return ok;
	}
	#endregion

	#region ShutDown
	/// <summary>
	/// Only the caller that flips _running from true to false stops the timer, raises Disconnected
	/// and closes the socket; repeat calls from the timer, callback or owner do only the final Set.
	/// Closing the socket ends the pending receive, whose callback then finds _running false.
	/// </summary>
	internal void ShutDown()
	{
		bool stateChanged = false;
		lock(_syncLock)
		{
			stateChanged = _running;
			_running = false;
		}

		if (stateChanged)
		{
			if (_keepAliveTimer != null)
			{
				_keepAliveTimer.Change(-1, -1);
				_keepAliveTimer.Dispose();
				_keepAliveTimer = null;
			}

			OnConnectionStateChanged(TcpClientServer.ConnectionState.Disconnected);

			if (_clientSocket != null)
			{
				_clientSocket.Close();
				_clientSocket = null;
			}			
		}

		// Runs on every call, so the delivery thread wakes from WaitOne, sees _running false and
		// leaves its loop.
		if (_receivedNewMessage != null)
		{
			_receivedNewMessage.Set();
		}
	}
	#endregion

	#region ReceiveCallback
	/// <summary>
	/// Decoding and queuing happen under _syncLock so they cannot overlap ShutDown's state change.
	/// Receiving 0 bytes means the peer closed the connection and is handled like an error.
	/// </summary>
	private void ReceiveCallback(IAsyncResult asyncResult)
	{
		byte[][] receivedMessages = null;
		// ShutDown raises the state change to the owner, which may wait for a lock held by a
		// sender that itself waits for _syncLock; so it runs after _syncLock is left.
		bool shutDown = false;

		lock(_syncLock)
		{
			if (_running)
			{
				try
				{
					int received = _clientSocket.EndReceive(asyncResult);
					if (received > 0)
					{ 
						receivedMessages = _tcpSerialization.DecodeMessages(_receiveBuffer, received);
						// Reposted only after DecodeMessages has copied the bytes, since the next
						// receive reuses _receiveBuffer.
						StartReceive();
					}
					else
					{
						shutDown = true;
					}
				}
				catch (SocketException)
				{
					shutDown = true;

				}
				catch (Exception)
				{
					shutDown = true;
				}
			}
			// Messages decoded by a callback that raced with ShutDown are discarded rather than
			// queued.
			if ((_running) && (receivedMessages != null))
			{
				foreach (byte[] receivedMessage in receivedMessages)
				{
					EnqueueReceivedMessage(receivedMessage);
				}
			}
		}
		if (shutDown)
		{
			ShutDown();
		}
		// Immediate messages are delivered here on the I/O callback thread after _syncLock is
		// released. The queue lock is held meanwhile, so concurrent callbacks deliver them one at
		// a time.
		lock (_receivedImmediateMessageQueue)
		{
			while (_receivedImmediateMessageQueue.Count > 0)
			{
				OnMessageReceived((byte[])_receivedImmediateMessageQueue.Dequeue());
			}
		}
	}
	#endregion

	#region EnqueueReceivedMessage
	/// <summary>
	/// Frames reaching here no longer carry the length prefix, so parsing starts at 0, unlike
	/// Send's logging, which skips 4 bytes. Immediate frames go to the queue ReceiveCallback
	/// drains; all others go to _receivedMessageQueue, and the delivery thread is signaled.
	/// </summary>
	private void EnqueueReceivedMessage(byte[] message)
	{	
		int start = 0;
		TcpMessageType messageType = BaseConverter.DeserializeMessageType(message, ref start);
		BaseConverter.Priority priority = BaseConverter.DeserializePriority(message, ref start);
		if (_logger.Enabled)
		{
			_countReceivedMessages ++;
			if (messageType != TcpMessageType.KeepAlive)
			{
				StringBuilder sb = new StringBuilder("Got message (");
				sb.Append(messageType);
				sb.Append(") id(");
				sb.Append(BaseConverter.DeserializeReplyId(message, ref start));
				sb.Append(") in thread(");
				sb.Append(AppDomain.GetCurrentThreadId());
				sb.Append(") Messages received(");
				sb.Append(_countReceivedMessages);
				sb.Append(")");
				Log(sb.ToString());
			}
		}

		if (priority == BaseConverter.Priority.Immediate)
		{
			lock (_receivedImmediateMessageQueue)
			{
				_receivedImmediateMessageQueue.Enqueue(message);
			}
		}
		else
		{
			lock (_receivedMessageQueue)
			{
				_receivedMessageQueue.Enqueue(message);
			}
			_receivedNewMessage.Set();
		}
	}
	#endregion

	#region public changedstate eventhandlers
	/// <summary>
	/// Exceptions from the owner's handler are logged with the message type and reply id and not
	/// rethrown, so they cannot end the receive callback or the delivery thread. With no handler
	/// attached, the message is dropped and logged.
	/// </summary>
	private void OnMessageReceived(byte[] message)
	{
		string info = string.Empty;
		if (_logger.Enabled)
		{
			int start = 0;
			TcpMessageType messageType = BaseConverter.DeserializeMessageType(message, ref start);
			BaseConverter.DeserializePriority(message, ref start);
			StringBuilder sb = new StringBuilder("(");
			sb.Append(messageType);
			sb.Append(") id(");
			sb.Append(BaseConverter.DeserializeReplyId(message, ref start));
			sb.Append(") in thread(");
			sb.Append(AppDomain.GetCurrentThreadId());
			sb.Append(")");
			info = sb.ToString();
		}

		TcpClientServer.DelOnMessageReceive messageReceivedControl = MessageReceived;
		if (messageReceivedControl != null)
		{
			try
			{
				messageReceivedControl(message);
			}
			catch (Exception ex)
			{
				Log(ex.ToString());
				Log("Exception in execution of " + info);
			}
		}
		else
		{
			Log("skip execution | " + info);
		}
	}

    /// <summary>
    /// The first wait only logs this thread's id once work or ShutDown arrives, then sets the event
    /// again so the loop's first wait passes straight through. Each wake dequeues at most one
    /// message and sets the event again after delivering it. Example: three messages queued while
    /// the event was already signaled give one wake. The thread then keeps waking and taking one
    /// message each time until a wake finds the queue empty, and that wake does not set the event.
    /// </summary>
    private void ReceivedMessageThread()
    {
        _receivedNewMessage.WaitOne();
        if (_logger.Enabled)
        {
            Log("ReceivedMessageThread ID= " + AppDomain.GetCurrentThreadId());
        }
	    _receivedNewMessage.Set();

        while (_running)
        {
            _receivedNewMessage.WaitOne();
            if (_running)
            {
                byte[] message = null;
                lock (_receivedMessageQueue)
                {
                    if (_receivedMessageQueue.Count > 0)
                    {
                        message = (byte[])_receivedMessageQueue.Dequeue();
                    }
                }
                if (message != null)
                {
                    try
                    {
				        OnMessageReceived(message);
                    }
                    catch (Exception ex)
                    {
                        Log("message execution failed: " + ex.ToString());
                    }
                    _receivedNewMessage.Set();
                }
            }
        }
    }

    /// <summary>
    /// Adds this connection's id so the owner can tell which connection changed.
    /// </summary>
    private void OnConnectionStateChanged(TcpClientServer.ConnectionState change)
	{
		Log("OnConnectionStateChanged: " + change);
		TcpClientServer.DelOnConnectionStateChange connectionStateChangedControl = ConnectionStateChanged;
		if (connectionStateChangedControl != null)
		{
			connectionStateChangedControl(change, _id);
		}
	}

    /// <summary>
    /// Checks Enabled so no call reaches the logger while logging is off.
    /// </summary>
    void Log(string logText)
    {
        if (_logger.Enabled)
        {
            _logger.Log(logText);
        }
    }
	#endregion
}
}
