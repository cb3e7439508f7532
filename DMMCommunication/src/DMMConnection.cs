using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text;

using DMMCommunication.Command;

namespace DMMCommunication
{
	public class DMMConnection
	{
		private const int _ReceiveBufferSize = 16*1024;
		/// <summary>
		/// Frames end with byte 4. Bytes 4 and 16 inside a message are sent as the pairs 16 17 and
		/// 16 18.
		/// </summary>
		private const byte _EndOfTransmission 			= 4;
		private const byte _Escape 						= 16;
		private const byte _EscapeSuffixEscape 			= 17;
		private const byte _EscapeSuffixEndOfTransmission 	= 18;
		private const int _SocketErrorWsaeWouldBlock = 10035;
		private const int _SendSocketSleepOnWouldBlock = 20;
		/// <summary>
		/// 500 retries with 20 ms sleeps give up after about 10 s of continuous would-block.
		/// </summary>
		private const int _SendSocketWouldBlockRetries = 500;

		private Socket _clientSocket = null;
        private readonly int _connectionId = 0;
		private byte[] _receiveBuffer = new byte[_ReceiveBufferSize];
		private Object _syncLock = new Object();
		private bool _running = true;
		private Queue _receivedMessageQueue = new Queue();
		private Thread _receivedMessageThread = null;
		private AutoResetEvent _receivedNewMessage = new AutoResetEvent(false);
		private MemoryStream  _messageReceiver = new MemoryStream();
		private Object _receiverSyncLock = new Object();
		private string _dmmSchemaFileName = null;
        private ILogger _logger = null;

        private MessageReceiveDelegate _receivedMessageEvent = null;
        private ConnectionStateChangeDelegate _connectionStateChangedEvent = null;

        public DMMConnection(Socket clientSocket, int connectionId, ILogger logger)
		{
			_clientSocket = clientSocket;
			_connectionId = connectionId;
            _logger = logger;
			_receiveBuffer = new byte[_ReceiveBufferSize];
			_receivedMessageThread = new Thread(new ThreadStart(ReceivedMessageThread));
			// The dispatch thread starts before StartReceive, and it blocks in WaitOne until the
			// first message or a shutdown sets the event.
			_receivedMessageThread.Start();
			_dmmSchemaFileName = "DMMCommunication.Resources.DeviceModelManager_schema_1_0.xsd";
			Log("DMMConnection() done");
		}

        public event MessageReceiveDelegate MessageReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _receivedMessageEvent = 
                    (MessageReceiveDelegate)Delegate.Combine(_receivedMessageEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _receivedMessageEvent = 
                    (MessageReceiveDelegate)Delegate.Remove(_receivedMessageEvent, value);
            }
        }

        public event ConnectionStateChangeDelegate ConnectionStateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _connectionStateChangedEvent = 
                    (ConnectionStateChangeDelegate)Delegate.Combine(_connectionStateChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _connectionStateChangedEvent = 
                    (ConnectionStateChangeDelegate)Delegate.Remove(_connectionStateChangedEvent, value);
            }
        }

        #region Internal
        /// <summary>
		/// Start receiving data in the socket's thread.
		/// </summary>
		internal void StartReceive()
		{
			lock (_syncLock)
			{
				if (_running == true)
				{
					try
					{
						// Each completed receive re-arms the next one from ReceiveCallback, so at
						// most one receive is outstanding and chunks are decoded in order.
						_clientSocket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, 0, new AsyncCallback(ReceiveCallback), null);
					}
                    catch (Exception exc)
					{
						Log("Beginreceive failed with: " + exc.ToString());
						ShutDown();
					}
				}
			}
		}

		internal bool Send(BaseCommand message)
		{
			bool sent = false;
			if (message != null)
			{
				string messageText = message.ToXmlString();
				sent = Send(messageText);
			}
			return sent;
		}
        #endregion

        #region Private
		private bool Send(string message)
		{
			if (_logger.Enabled)
			{
				StringBuilder sb = new StringBuilder("Send message(");
				sb.Append(message);
				sb.Append(") in thread(");
				sb.Append(AppDomain.GetCurrentThreadId());
				sb.Append(")");
				Log(sb.ToString());
			}
			bool sent = false;
			lock (_syncLock)
			{
				if (_running == true)
				{
					sent = true;
					// Holding _syncLock for the whole frame keeps the bytes of concurrent sends
					// from interleaving on the stream.
					byte[] sendBuffer = EncodeMessage(message);
					int sentBytes = 0;
					int retries = _SendSocketWouldBlockRetries;
					while (sentBytes < sendBuffer.Length)
					{
						try
						{	
							sentBytes += _clientSocket.Send(sendBuffer, sentBytes, sendBuffer.Length - sentBytes, SocketFlags.None);
						}
						catch (Exception exc)
						{
							SocketException se = exc as SocketException;
							if ((se != null) && (se.ErrorCode == _SocketErrorWsaeWouldBlock))
							{
								// After the retries are used up, a would-block falls through and
								// is treated like any other send error.
								if (retries-- > 0)
								{
									Thread.Sleep(_SendSocketSleepOnWouldBlock);
									continue;
								}
							}
							if (se != null)
							{
								Log("Send error: " + se.ErrorCode + "    " + exc.ToString());
							}
							else
							{
								Log("Send exception: " + exc.ToString());
							}
							sent = false;
							break;
						}

						if ((sentBytes <= 0) && (retries <= 0))
						{
							sent = false;
							break;
						}
					}
				}
			}
			if (sent == false)
			{
				// Any send failure closes the whole connection, so a later Send on it returns
				// false.
				ShutDown();
			}
			return sent;
		}

		internal void ShutDown()
		{
			bool wasRunning = false;
			lock (_syncLock)
			{
				wasRunning = _running;
				// Only the first caller sees wasRunning true, so Disconnected is raised and the
				// socket is closed at most once.
				_running = false;
			}
			if (wasRunning == true)
			{
				OnConnectionStateChanged(ConnectionState.Disconnected);
				if (_clientSocket != null)
				{
					_clientSocket.Close();
					_clientSocket = null;
				}
				if (_receivedNewMessage != null)
				{
					// This wakes the dispatch thread so it observes _running false and exits.
					_receivedNewMessage.Set();
				}
			}
		}

		private void ReceiveCallback(IAsyncResult asyncResult)
		{
			string[] messages = null;
			lock (_syncLock)
			{
				if (_running == true)
				{
					try
					{
						// A return of 0 bytes means the peer closed the connection gracefully.
						int bytesReceived = _clientSocket.EndReceive(asyncResult);
						if (bytesReceived > 0)
						{
							messages = DecodeMessages(_receiveBuffer, bytesReceived);

							// Start another receive attempt and process it in this thread..
							StartReceive();
						}
						else
						{
							// close the connection.
							ShutDown();
						}
					}
					catch (Exception)
					{
						ShutDown();
					}
				}
			}

			// Queue complete messages on the events thread.
			if ((_running == true) && (messages != null))
			{
				foreach (string message in messages)
				{
					EnqueueReceivedMessage(message);
				}
			}
		}
		
		private void EnqueueReceivedMessage(string message)
		{
			if (_logger.Enabled)
			{
				StringBuilder sb = new StringBuilder("Got message (");
				sb.Append(message);
				sb.Append(") in thread(");
				sb.Append(AppDomain.GetCurrentThreadId());
				sb.Append(")");
				Log(sb.ToString());
			}
			lock (_receivedMessageQueue)
			{
				_receivedMessageQueue.Enqueue(message);
			}
			_receivedNewMessage.Set();
		}

		/// <summary>
		/// Call message reception delegate with the requested message
		/// </summary>
		private void OnMessageReceived(string message)
		{
			MessageReceiveDelegate delegateObject = _receivedMessageEvent;
			if (delegateObject != null)
			{
				// Messages that fail to parse give a null command and are dropped without any
				// event.
				BaseCommand command = XmlParser.ParseCommand(message, _dmmSchemaFileName);
				if (command != null)
				{
					command.ConnectionId = _connectionId;
					delegateObject(command);
				}
			}
		}

		private void ReceivedMessageThread()
		{
			_receivedNewMessage.WaitOne();
			try
			{
				if (_logger.Enabled)
				{
					Log("ReceivedMessageThread ID= " + AppDomain.GetCurrentThreadId());
				}
				// Setting the event again lets the loop below handle the message that woke the
				// first WaitOne.
				_receivedNewMessage.Set();      // in case there are more messages to process.
				while (_running == true)
				{
					_receivedNewMessage.WaitOne();
					if (_running == true)
					{
						string receivedMessage = null;
						lock (_receivedMessageQueue)
						{
							// it is enough to do it only once - it is handled in a separate thread too.
							if (_receivedMessageQueue.Count > 0)
							{
								// Only one message is taken per wake-up. Setting the event again
								// after handling it is what drains the rest of the queue.
								receivedMessage = (string)_receivedMessageQueue.Dequeue();
							}
						}
						if (receivedMessage != null)
						{
							OnMessageReceived(receivedMessage);
							_receivedNewMessage.Set();      // in case there are more messages to process.
						}
					}
				}
			}
			catch (Exception e)
			{	
				Log("ReceivedMessageThread() running(" + _running + ") got " + e.ToString());
			}
		}

		/// <summary>
		/// Invokes the currently regsitered connection state change event handler.
		/// </summary>
		private void OnConnectionStateChanged(ConnectionState change)
		{
            Log("OnConnectionStateChanged: " + change);
            ConnectionStateChangeDelegate delegateObject = _connectionStateChangedEvent;
			if (delegateObject != null)
			{
				delegateObject(change, _connectionId);
			}
		}

		private void Log(string logText)
		{
			if (_logger.Enabled)
			{
				StringBuilder sb = new StringBuilder(_connectionId.ToString());
				sb.Append(":");
				sb.Append(logText);
				_logger.Log(sb.ToString());
			}
		}
        #endregion
        #region Message encoding

        //
		// The message received is terminated by an EOT (0x04) character. As EOT is an XML control character
		// we cannot generate a legal XML document with this character embedded within the XML.
		// Therefore, the message is XML escaped when it is extracted out of the XML doc before it is sent to 
		// the test env. Thus, the format of the message is 
		// <escapedXml><EOT>, where escapedXml = msgXml with EOT replaced by <escape><EOT_SuffixEscape> (0x10,
		// 0x12), and <escape> replaced by <escape><escape_SuffixEscape> (0x10, 0x11).
		//
        
        /// <summary>
		/// Encodes the message. 
		/// </summary>
		/// <param name="message">XML document</param>
		/// <returns>Wire encoded message</returns>
		private byte[] EncodeMessage(string message)
		{
			if (message == null)
			{
				message = string.Empty;
			}
			Encoding encoding = Encoding.GetEncoding(Encoding.UTF8.CodePage);
			// The extra byte reserves the slot for the trailing EOT. It is zero while counting, so
			// it adds no escape.
			byte [] buffer = new byte[encoding.GetByteCount(message) + 1];
			encoding.GetBytes(message, 0, message.Length, buffer, 0);

			// count control characters in the buffer and create extra space if needed.
			int additionalBytes = 0;
			for (int codeIndex = 0; codeIndex < buffer.Length; ++codeIndex)
			{
				if ((buffer[codeIndex] == _Escape) || (buffer[codeIndex] == _EndOfTransmission))
				{
					++additionalBytes;
				}
			}
			if (additionalBytes > 0)
			{
				byte[] escapedBuffer = new byte[buffer.Length + additionalBytes];
				int moreEscaped = 0;
				for (int rawIndex = 0; rawIndex < buffer.Length; ++rawIndex)
				{
					if (buffer[rawIndex] == _Escape)
					{
						// Each escaped byte moves every later byte one place right. For input
						// bytes 65 4 66, the output is 65 16 18 66 followed by the final EOT.
						escapedBuffer[rawIndex + moreEscaped] = _Escape;
						++moreEscaped;
						escapedBuffer[rawIndex + moreEscaped] = _EscapeSuffixEscape;
					}
					else if (buffer[rawIndex] == _EndOfTransmission)
					{
						escapedBuffer[rawIndex + moreEscaped] = _Escape;
						++moreEscaped;
						escapedBuffer[rawIndex + moreEscaped] = _EscapeSuffixEndOfTransmission;
					}
					else
					{
						escapedBuffer[rawIndex + moreEscaped] = buffer[rawIndex];
					}
				}
				buffer = escapedBuffer;
			}

			// add EOT (control) and return.
			buffer[buffer.Length - 1] = _EndOfTransmission;
			return buffer;
		}

		/// <summary>
		/// Extract received messages and return message queue.
		/// </summary>
		private string[] DecodeMessages(byte[] receiveBuffer, int length)
		{
			ArrayList messages = null;
			string[] messagesReceived = null;
			lock (_receiverSyncLock)
			{
				messages = new ArrayList();

				// seek to end of receive buffer and write new data in it.
				_messageReceiver.Seek(0, SeekOrigin.End);
				_messageReceiver.Write(receiveBuffer, 0, length);

				// extract as many messages as we find from the current data.
				while (ExtractMessage(messages) == true);

				// always convert it, because we may want to release memory
				// from the base byte array.
				messagesReceived = (string[])messages.ToArray(typeof(string));
			}
			return messagesReceived;
		}

		private bool ExtractMessage(ArrayList messages)
		{
			bool extracted = false;
			// See if we can find an EOT in the received bytes.
			byte[] receivedBytes = ReceivedData();
			if (receivedBytes != null)
			{
				extracted = true;
				// maxLength drops the last byte, which is the EOT in a full buffer, so the scan
				// never reads past the array.
				int maxLength = receivedBytes.Length - 1;
				int mergedLength = 0;
				int messageEnd = maxLength;
				Byte[] mergedBytes = new byte[maxLength];
				for (int index = 0; index < maxLength; ++index)
				{
					if (receivedBytes[index] == _EndOfTransmission)
					{
						messageEnd = index;
						break;
					}
					if (receivedBytes[index] == _Escape)
					{
						++index;
						// A 16 followed by any other byte, or at the end of the buffer, is dropped
						// together with that byte.
						if ((index < maxLength) && ((receivedBytes[index] == _EscapeSuffixEscape) || (receivedBytes[index] == _EscapeSuffixEndOfTransmission)))
						{
							if (receivedBytes[index] == _EscapeSuffixEscape)
							{
								mergedBytes[mergedLength++] = _Escape;
							}
							else
							{
								mergedBytes[mergedLength++] = _EndOfTransmission;
							}
						}
					}
					else
					{
						mergedBytes[mergedLength++] = receivedBytes[index];
					}
				}

				// set the remainder of the receive buffer (after the end of the message)
				// into the memory stream as the values to be retrieved the next time we
				// extract a message. The inefficiency here is we are going to move this again
				// when we try to extract a new message in DecodeMessages(), but it is a rare
				// case I think. If on average four messages are extracted at a time, i think
				// this is a fair working rule.
				MoveRestIntoReceiveBuffer(receivedBytes, messageEnd + 1);
				receivedBytes = new byte[mergedLength];
				for (int index = 0; index < mergedLength; ++index)
				{
					receivedBytes[index] = mergedBytes[index];
				}
				messages.Add(System.Text.Encoding.GetEncoding(System.Text.Encoding.UTF8.CodePage).GetString(receivedBytes));
			}
			return extracted;
		}

		/// <summary>
		/// Gets the data present in the receiver if it holds an EOT; otherwise null.
		/// </summary>
		private byte[] ReceivedData()
		{
			byte[] arrayItems = null;
			bool EOTFound = false;
			_messageReceiver.Position = 0;
			if (_messageReceiver.Length > 0)
			{
				arrayItems = _messageReceiver.ToArray();
				// The search only needs to know that some EOT exists. Any complete frame means at
				// least one message can be extracted.
				for (int index = arrayItems.Length - 1; index >= 0; --index)
				{
					if (arrayItems[index] == _EndOfTransmission)
					{
						EOTFound = true;
						break;
					}
				}
			}
			if (EOTFound == false)
			{
				arrayItems = null;
			}
			return arrayItems;
		}
		
		/// <summary>
		/// Move the left over receive buffer bytes back into the receive buffer.
		/// </summary>
		/// <param name="data">Bytes in the receive buffer.</param>
		/// <param name="bytesToRemove">Bytes to remove.</param>
		private void MoveRestIntoReceiveBuffer(byte[] data, int bytesToRemove)
		{
			// A fresh stream replaces the old one, so memory from consumed frames is released, and
			// the remainder becomes the new start.
			_messageReceiver = new MemoryStream();
			if (data.Length > bytesToRemove)
			{
				_messageReceiver.Write(data, bytesToRemove, data.Length - bytesToRemove);
			}
		}      
        #endregion
    }

}
