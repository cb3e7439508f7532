/*
 * Reassembles length-prefixed frames from a TCP byte stream that may split or merge them across
 * receives. Incoming bytes are appended to an internal stream, and every complete frame is cut out
 * without its 4-byte length. A trailing partial frame stays buffered for the next call.
 */
using System;
using System.IO;
using System.Collections;
using SDKTYPELIBLib;
using System.Reflection.Emit;

namespace TcpCommunication
{
	public class TcpSerialization
	{
		#region consts
		private const int	_LengthSize = 4;
		private const string _DeviceDriverAccessAssemblyName = "DeviceDriverAccess";
		private const string _DeviceDriverAccessDllName = "DeviceDriverAccess.dll";
		#endregion

		private object			_syncLock = new object();
		private MemoryStream	_messageReceiver = new MemoryStream();
		
		#region ctor
		public TcpSerialization()
		{
		}
		#endregion

		#region Decode send/receive Messages
		/// <summary>
		/// Returns an empty array, never null, when no frame is complete yet.
		/// </summary>
		public byte[][] DecodeMessages(byte[] data, int len)
		{
			byte[][] results = null;
			lock (_syncLock)
			{
				_messageReceiver.Seek(0, SeekOrigin.End);
				_messageReceiver.Write(data, 0, len);
				results = ExtractMessages();
			}
			return results;
		}

		/// <summary>
		/// Parses from the start of the buffer each time. Only when at least one frame was taken
		/// are the leftover bytes moved into a fresh stream; otherwise the buffer is kept whole,
		/// since DecodeMessages seeks to its end before appending.
		/// </summary>
		private byte[][] ExtractMessages()
		{
			ArrayList results = new ArrayList();

			_messageReceiver.Position = 0;
			while (_messageReceiver.Length - _messageReceiver.Position >= _LengthSize)
			{
				// The prefix, read by BitConverter in machine byte order, counts itself, so 4 is
				// subtracted. Example: with 10 bytes buffered and a prefix of 12, the body needs 8
				// bytes but only 6 remain, so the position steps back over the prefix.
				int length = ReadLength(_messageReceiver) - _LengthSize;
				if (_messageReceiver.Length - _messageReceiver.Position < length)
				{
					// Not complete message, return length header
					_messageReceiver.Position -= _LengthSize;
					break;
				}
				else
				{
					// Extract message
					byte[] buffer = new byte[length];
					_messageReceiver.Read(buffer, 0, length);
					results.Add(buffer);
				}
			}

			// If something left, copy to new stream
			if (results.Count > 0)
			{
				MemoryStream newStream = new MemoryStream();
				if (_messageReceiver.Position < _messageReceiver.Length)
				{
					int length = (int)(_messageReceiver.Length - _messageReceiver.Position);
					byte[] buffer = new byte[length];
					_messageReceiver.Read(buffer, 0, length);
					newStream.Write(buffer, 0, length);
				}
				_messageReceiver = newStream;
			}

			return (byte[][])results.ToArray(typeof(byte[]));
		}

		private int ReadLength(MemoryStream stream)
		{
			byte[] buffer = new byte[_LengthSize];
			stream.Read(buffer, 0, _LengthSize);
			int length =  System.BitConverter.ToInt32(buffer, 0);
			return length;
		}
		#endregion
	}
}
