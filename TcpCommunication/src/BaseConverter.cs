/*
 * Serializes primitive values, strings, byte arrays, tagged objects, type codes and an
 * async-status record to and from byte arrays for a TCP message protocol. Every Serialize method
 * returns a new array, and callers join these arrays with MergeByteArrays. Every Deserialize
 * method reads from a shared buffer at a position passed by ref and moves that position past the
 * bytes it used, so fields must be read back in exactly the order they were written. Multi-byte
 * numbers go through BitConverter in the host's byte order, strings use code page windows-1252,
 * and variable-length items carry an Int32 length prefix. Objects and types carry an Int16 code
 * from the private enumerations so the reader can pick the matching decoder.
 */
namespace TcpCommunication
{
    using System;
    using System.Text;
    using global::TcpCommunication.SDK;

    ///	<summary>
    ///	A data converter that is used to encode the network communication
    ///	collateral. Using this class protects the protocol from break easily
    ///	if the byte length or data type is different on both ends.
    ///	</summary>
    public class BaseConverter
    {
        #region Private Enumerations
        /// <summary>
        /// The transport types
        /// </summary>
        private enum TransportType : int
        {
            /// <summary>
            /// Each value is the Int16 code that SerializeType writes and DeserializeType switches
            /// on. Both ends must agree on these numbers, so existing values must not be
            /// renumbered. A new member needs a new code and a case in both methods.
            /// </summary>
            UnknownOrNull = 0,
            StringPackedAscii = 1,
            StringAscii = 2,
            BitEnum1 = 3,
            BitEnum2 = 4,
            BitEnum3 = 5,
            BitEnum4 = 6,
            Enum1 = 7,
            Enum2 = 8,
            Enum3 = 9,
            Enum4 = 10,
            Int1 = 11,
            Int2 = 12,
            Int3 = 13,
            Int4 = 14,
            UInt1 = 15,
            UInt2 = 16,
            UInt3 = 17,
            UInt4 = 18,
            ValueIndex1 = 19,
            ValueIndex2 = 20,
            ValueIndex3 = 21,
            ValueIndex4 = 22,
            ValueReal4 = 23,
            ValueReal8 = 24,
            ValueDate = 25,
            ValueTimeValue = 26,
        }

        /// <summary>
        /// The object types
        /// </summary>
        private enum ObjectType : int
        {
            /// <summary>
            /// Codes written as a two-byte prefix by SerializeObject and read by DeserializeObject.
            /// UnknownOrNull (0) also marks a null or unsupported object, which has no payload
            /// after the prefix.
            /// </summary>
            UnknownOrNull = 0,
            Int8bit = 1,
            Int16bit = 2,
            Int32bit = 3,
            Int64bit = 4,
            Uint8bit = 5,
            Uint16bit = 6,
            Uint32bit = 7,
            Uint64bit = 8,
            Float = 9,
            Double = 10,
            Bytes = 11,
            String = 12,
        }
        #endregion Private Eumerations

        #region Public Enumerations
        /// <summary>
        /// Specifies the wire message priority
        /// </summary>
        public enum Priority : int { Normal = 0, Immediate = 1 }
        #endregion Public Enumerations

        #region Constants

        ///	<summary>
        /// size of message length in bytes
        ///	</summary>
        public const int _MessageLengthSize = 4;

        ///	<summary>
        /// size of message header in bytes
        ///	</summary>
        public const int _MessageHeaderSize = _MessageLengthSize + sizeof(byte) + sizeof(byte);

        ///	<summary>
        /// message byet offset type
        ///	</summary>
        public const int _MessageOffsetType = 0;

        ///	<summary>
        /// message byte offset priority
        ///	</summary>
        public const int _MessageOffsetPriority = 1;

        ///	<summary>
        /// message byet offset replyId
        ///	</summary>
        public const int _MessageOffsetReplyId = 2;

        /// <summary>
        /// Code page name passed to Encoding.GetEncoding by SerializeString and DeserializeString.
        /// The length prefix written for a string is the encoded byte count, which is what
        /// DeserializeString reads before decoding.
        /// </summary>
        public const string _TextEncoding = "windows-1252";

        #endregion Constants

        #region Data Collate

        /// <summary>
        /// Copies all of source into destination starting at position, then moves position past it,
        /// so consecutive calls place arrays end to end. Destination must have room for
        /// source.Length bytes from position, or Array.CopyTo throws.
        /// </summary>
        private static void CopyTo(byte[] source, byte[] destination, ref Int32 position)
        {
            source.CopyTo(destination, position);
            position += source.Length;
        }

        #endregion Data Collate

        #region Public Methods - TCP Protocol

        /// <summary>
        /// Merges the given byte arrays
        /// </summary>
        /// <param name="data">the arrays to merge</param>
        /// <returns>the merged array</returns>
        public static byte[] MergeByteArrays(params byte[][] data)
        {
            /* Decide the size of the data set
             * This is needed in different contexts */
            int capacity = 0;
            // The first pass only sizes the result so it can be allocated once, with null entries
            // counting as zero bytes. For inputs of 4 bytes, null and 3 bytes, the capacity is 7.
            foreach (byte[] sentPacket in data)
            {
                if (sentPacket != null)
                {
                    capacity += sentPacket.Length;
                }
            }

            // The array is exactly the summed size, so it has no trailing padding and its Length
            // tells the caller the total number of bytes to send.
            byte[] retVal = new byte[capacity];
            int position = 0;
            // The second pass copies in argument order and skips the same null entries, so the
            // layout matches the capacity above and position ends equal to capacity.
            foreach (byte[] sentPacket in data)
            {
                if (sentPacket != null)
                {
                    BaseConverter.CopyTo(sentPacket, retVal, ref position);
                }
            }

            // With no arguments, or only null ones, the result is a zero-length array, not null.
            return retVal;
        }

        /// <summary>
        /// Gets the message header consisting of the message length, message type and reply or packet Id
        /// </summary>
        /// <param name="message">the message</param>
        /// <returns>a byte array with the mesage </returns>
        public static byte[] MessageHeader(byte[] message)
        {
            // Copies the first _MessageHeaderSize (6) bytes, which are the 4-byte length plus two
            // one-byte fields. A message shorter than 6 bytes makes the indexer throw
            // IndexOutOfRangeException.
            byte[] retVal = new byte[_MessageHeaderSize];
            for (int i = 0; i < _MessageHeaderSize; i++)
            {
                retVal[i] = message[i];
            }
            // The returned array is a separate copy, so changing it leaves message untouched.
            return retVal;
        }

        ///	<summary>
        ///	Converts a raw byte stream to its bool equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static bool DeserializeBool(byte[] raw, ref Int32 position)
        {
            // The post-increment reads the byte at the current position and then advances by one.
            // BitConverter.ToBoolean treats any nonzero byte as true.
            bool retVal = BitConverter.ToBoolean(raw, position++);
            return retVal;
        }

        ///	<summary>
        ///	Converts an bool to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeBool(bool data)
        {
            // BitConverter.GetBytes(bool) yields a single byte, 1 or 0, which matches the one byte
            // DeserializeBool reads.
            return BitConverter.GetBytes(data);
        }

        //deserialize String
        public static String DeserializeString(byte[] raw, ref Int32 position)
        {
            String returnString = null;
            // Reads the Int32 length prefix written by SerializeString. A positive length is
            // followed by that many encoded bytes, and 0 means an empty string. Any negative
            // value, such as the -1 written for null, returns null and reads no further bytes.
            Int32 stringLength = DeserializeInt32(raw, ref position);
            if (stringLength > 0)
            {
                // Decodes exactly stringLength bytes from the current position, and the next line
                // advances past them. A length larger than the bytes left in raw makes GetString
                // throw ArgumentOutOfRangeException.
                returnString = Encoding.GetEncoding(_TextEncoding).GetString(raw, position, stringLength);
                position += stringLength;
            }
            else if (stringLength == 0)
                returnString = String.Empty;

            // The three outcomes are null, String.Empty or the decoded text, and position has
            // moved by 4 plus the decoded byte count.
            return returnString;
        }

        /*
         * Serializes a string value
         */
        public static byte[] SerializeString(String data)
        {
            byte[] returnValue;

            // Null is kept apart from empty: null writes only a length of -1, while "" writes a
            // length of 0 and no bytes, and DeserializeString restores each one.
            if (data != null)
            {
                byte[] stringValue = Encoding.GetEncoding(_TextEncoding).GetBytes(data);
                // The layout is a 4-byte Int32 byte count followed by the encoded bytes. For
                // example, "AB" becomes 02 00 00 00 41 42 on a little-endian host, six bytes in
                // all.
                returnValue = MergeByteArrays(
                    SerializeInt32(stringValue.Length),  // length of string
                    stringValue // string as bytes
                    );
            }
            else
                returnValue = SerializeInt32(-1);

            // The result is always at least the 4 bytes of the length prefix.
            return returnValue;
        }

        //deserialize bytes array
        public static byte[] DeserializeBytes(byte[] raw, ref Int32 position)
        {
            byte[] returnBytes = null;
            // Reads the Int32 count written by SerializeBytes. A non-negative count allocates and
            // copies that many bytes. A negative count returns null and uses only the 4 prefix
            // bytes.
            Int32 byteLength = DeserializeInt32(raw, ref position);
            if(byteLength >= 0)
            {
                returnBytes = new byte[byteLength];
                // Copies one byte at a time, advancing position once per byte. If the count is
                // larger than what remains in raw, the indexer throws IndexOutOfRangeException
                // partway through, with position already moved.
                for (Int32 i = 0; i < byteLength; i++)
                    returnBytes[i] = raw[position++];
            }
            // A count of 0 returns a zero-length array, not null.
            return returnBytes;
        }

        public static byte[] SerializeBytes(byte[] data)
        {
            byte[] returnValue;

            // A null array is written as just a length of 0, the same as an empty array, so
            // DeserializeBytes returns an empty array for it.
            if (data != null)
            {

                // The layout is a 4-byte length followed by the raw bytes, so a 3-byte array
                // serializes to 7 bytes.
                returnValue = MergeByteArrays(
                    SerializeInt32(data.Length),  // length of byte array
                    data // byte array
                    );
            }
            else
                returnValue = SerializeInt32(0);

            // The result is always at least the 4-byte length prefix.
            return returnValue;
        }

        /// <summary>
        /// Deserializes the message priority from an array of bytes
        /// </summary>
        /// <param name="raw">the byte data to deserialize from</param>
        /// <param name="position">the zero based position to offset to when reading the next bytes</param>
        /// <returns>the message priority that was read from the stream</returns>
        public static Priority DeserializePriority(byte[] raw, ref Int32 position)
        {
            // The priority travels as a single byte. The cast does no range check, so a byte other
            // than 0 or 1 yields a Priority value that matches no named member.
            return (Priority)raw[position++];
        }

        /// <summary>
        /// Serializes the message priority to an array of bytes
        /// </summary>
        /// <param name="priority">the priority of the message to send</param>
        /// <returns>the data serialized to an array of bytes</returns>
        public static byte[] SerializePriority(Priority priority)
        {
            byte[] retVal = new byte[1];
            // Only the low byte of the Int32-based enum is kept. That is enough for Normal (0) and
            // Immediate (1) and matches the one byte DeserializePriority reads.
            retVal[0] = (byte)priority;
            return retVal;
        }

        ///	<summary>
        ///	Converts a raw byte stream to its sbyte equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static SByte DeserializeInt8(byte[] raw, ref Int32 position)
        {
            // The unchecked cast reads the byte as two's complement, so 0xFF comes back as -1 and
            // 0x7F as 127.
            return (SByte)raw[position++];
        }

        ///	<summary>
        ///	Converts an sbyte to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeInt8(SByte data)
        {
            byte[] retVal = new byte[1];
            // The cast reverses that mapping: -1 is written as 0xFF, so the value returns
            // unchanged through DeserializeInt8.
            retVal[0] = (byte)data;
            return retVal;
        }

        ///	<summary>
        ///	Converts a raw byte stream to its Int16 equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static Int16 DeserializeInt16(byte[] raw, ref Int32 position)
        {
            // BitConverter reads two bytes at position in host byte order. It does not move
            // position, so the next line advances it by sizeof(Int16). BitConverter throws if
            // fewer than two bytes remain.
            Int16 retVal = BitConverter.ToInt16(raw, position);
            position += sizeof(Int16);
            return retVal;
        }

        ///	<summary>
        ///	Converts an Int16 to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeInt16(Int16 data)
        {
            // Produces two bytes in host order; for example, 1 becomes 01 00 on a little-endian
            // host.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its Int32 equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static Int32 DeserializeInt32(byte[] raw, ref Int32 position)
        {
            // Every length prefix, reply id and Int32 field goes through this method. It reads
            // four bytes in host byte order, moves position by 4, and throws if fewer than four
            // bytes remain.
            Int32 retVal = BitConverter.ToInt32(raw, position);
            position += sizeof(Int32);
            return retVal;
        }

        ///	<summary>
        ///	Converts an Int32 to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeInt32(Int32 data)
        {
            // Produces four bytes in host order. On a little-endian host, 7 becomes 07 00 00 00
            // and -1 becomes FF FF FF FF.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its Int64 equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static Int64 DeserializeInt64(byte[] raw, ref Int32 position)
        {
            // Reads eight bytes in host byte order and then advances position by 8.
            Int64 retVal = BitConverter.ToInt64(raw, position);
            position += sizeof(Int64);
            return retVal;
        }

        ///	<summary>
        ///	Converts an Int64 to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeInt64(Int64 data)
        {
            // Produces eight bytes in host order, the same width DeserializeInt64 uses.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its ReplyId equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static Int32 DeserializeReplyId(byte[] raw, ref Int32 position)
        {
            // A reply id uses the same 4-byte Int32 wire format, so it is read exactly like
            // DeserializeInt32 and advances position by 4.
            return DeserializeInt32(raw, ref position);
        }

        ///	<summary>
        ///	Converts a ReplyId to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeReplyId(Int32 data)
        {
            // Produces the same four bytes SerializeInt32 would for this value.
            return SerializeInt32(data);
        }


        ///	<summary>
        ///	Converts a raw byte stream to its byte equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static byte DeserializeUInt8(byte[] raw, ref Int32 position)
        {
            // Returns the byte unchanged and advances position by one; an unsigned 8-bit value
            // needs no conversion.
            return raw[position++];
        }

        ///	<summary>
        ///	Converts a byte to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeUInt8(byte data)
        {
            byte[] retVal = new byte[1];
            // Produces one byte, matching the single byte DeserializeUInt8 reads.
            retVal[0] = data;
            return retVal;
        }

        ///	<summary>
        ///	Converts a raw byte stream to its ushort equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static UInt16 DeserializeUInt16(byte[] raw, ref Int32 position)
        {
            // Reads two bytes as unsigned. Bytes FF FF give 65535, where DeserializeInt16 would
            // give -1.
            UInt16 retVal = BitConverter.ToUInt16(raw, position);
            position += sizeof(UInt16);
            return retVal;
        }

        ///	<summary>
        ///	Converts a ushort to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeUInt16(UInt16 data)
        {
            // Produces two bytes in host order.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its uint equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static UInt32 DeserializeUInt32(byte[] raw, ref Int32 position)
        {
            // Reads four bytes as unsigned and advances position by 4. Values at or above 2^31
            // come back positive, unlike DeserializeInt32.
            UInt32 retVal = BitConverter.ToUInt32(raw, position);
            position += sizeof(UInt32);
            return retVal;
        }

        ///	<summary>
        ///	Converts a uint to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeUInt32(UInt32 data)
        {
            // Produces four bytes in host order.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its uint equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static UInt64 DeserializeUInt64(byte[] raw, ref Int32 position)
        {
            // Reads eight bytes as unsigned and advances position by 8.
            UInt64 retVal = BitConverter.ToUInt64(raw, position);
            position += sizeof(UInt64);
            return retVal;
        }

        ///	<summary>
        ///	Converts a ulong to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeUInt64(UInt64 data)
        {
            // Produces eight bytes in host order.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its float equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static float DeserializeFloat(byte[] raw, ref Int32 position)
        {
            // Reads four bytes as an IEEE 754 single in host byte order and advances by
            // sizeof(float), which is 4.
            float retVal = BitConverter.ToSingle(raw, position);
            position += sizeof(float);
            return retVal;
        }
        ///	<summary>
        /// Converts a float to its raw byte steam equivalent
        ///	</summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] SerializeFloat(float data)
        {
            // Produces four bytes holding the IEEE 754 single bit pattern, so NaN and the
            // infinities are carried too.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its double equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static double DeserializeDouble(byte[] raw, ref Int32 position)
        {
            // Reads eight bytes as an IEEE 754 double and advances by 8.
            double retVal = BitConverter.ToDouble(raw, position);
            position += sizeof(double);
            return retVal;
        }

        /// <summary>
        /// Converts a double to its raw byte steam equivalent
        /// </summary>
        /// <param name="data">teh value</param>
        /// <returns></returns>
        public static byte[] SerializeDouble(double data)
        {
            // Produces eight bytes holding the double's bit pattern in host order.
            return BitConverter.GetBytes(data);
        }

        ///	<summary>
        ///	Converts a raw byte stream to its TcpMessageType equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static TcpMessageType DeserializeMessageType(byte[] raw, ref Int32 position)
        {
            // The message type is one byte. The cast does not check that it names a defined
            // TcpMessageType member.
            return (TcpMessageType)raw[position++];
        }

        ///	<summary>
        ///	Converts a TcpMessageType to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeMessageType(TcpMessageType data)
        {
            byte[] retVal = new byte[1];
            // The cast keeps only the low byte of the enum value, matching the one byte
            // DeserializeMessageType reads.
            retVal[0] = (byte)data;
            return retVal;
        }

        ///	<summary>
        ///	Converts a raw byte stream to its DateTime equivalent.
        ///	</summary>
        ///	<param name="raw">The raw data buffer.</param>
        /// <param name="position">the position reference of the raw buffer to read into.</param>
        ///	<returns>The converted value.</returns>
        public static System.DateTime DeserializeDateTime(byte[] raw, ref Int32 position)
        {
            // Only the tick count travels, as an Int64, so the rebuilt DateTime always has Kind
            // Unspecified. A tick count outside DateTime's range makes the constructor throw
            // ArgumentOutOfRangeException.
            System.DateTime retVal = new DateTime(BitConverter.ToInt64(raw, position));
            position += sizeof(long);
            // Position moves by 8, the width of the tick count.
            return retVal;
        }

        ///	<summary>
        ///	Converts a DateTime to its raw byte stream equivalent.
        ///	</summary>
        ///	<param name="data">the value.</param>
        ///	<returns>The converted value.</returns>
        public static byte[] SerializeDateTime(System.DateTime data)
        {
            // Writes Ticks as 8 bytes in host order. The Kind and any time zone are not written.
            return BitConverter.GetBytes(data.Ticks);
        }

        #endregion Main Serialization

        #region DateSerialization

        /// <summary>
        /// Deserializes an SDKAsyncStatus object from it's byte[] serialized state
        /// </summary>
        /// <param name="raw">raw the byte data to deserialize from</param>
        /// <param name="position">position the zero based position to offset to when reading the next bytes</param>
        ///	<returns>an initialized instance of the SDKAsynStatus object</returns>
        public static SdkAsyncStatus DeserializeSDKAsyncStatus(byte[] raw, ref Int32 position)
        {
            SdkAsyncStatus asyncStatus = null;

            // A leading bool flag marks whether a value is present. A zero byte means the sender
            // passed null, and null is returned after reading only that byte.
            Boolean isNotNull = DeserializeBool(raw, ref position);

            if (isNotNull)
            {
                // C# evaluates arguments left to right, so the fields are read in the order
                // SerializeSDKAsyncStatus wrote them: the Int32 object id, three tagged objects,
                // the error string and the Int32 status. Reordering these arguments or the writes
                // would misalign every later field.
                asyncStatus = new SdkAsyncStatus(
                    DeserializeInt32(raw, ref position),
                    DeserializeObject(raw, ref position),
                    DeserializeObject(raw, ref position),
                    DeserializeObject(raw, ref position),
                    DeserializeString(raw, ref position),
                    DeserializeInt32(raw, ref position)
                    );
            }
            // Position ends just past the last field read, or one byte further on when the flag
            // was false.
            return asyncStatus;
        }

        /// <summary>
        /// Serializes an SDKAsyncStatus object to it's byte[] serialized state
        /// </summary>
        /// <param name="data">an initialized and populated SDKAsyncStatus object</param>
        /// <param name="asyncStatusObjectId">the identifier of the asyncronous status object that was last sent</param>
        /// <returns>the serialized SDK Async status object</returns>
        public static byte[] SerializeSDKAsyncStatus(SDKTYPELIBLib.ISDKAsyncStatus data, Int32 asyncStatusObjectId)
        {
            byte[] retVal = null;
            // A null status is sent as the single false flag byte, which DeserializeSDKAsyncStatus
            // turns back into null.
            if (data == null)
            {
                retVal = SerializeBool(false);
            }
            else
            {
                // The field order here is the wire contract with DeserializeSDKAsyncStatus. Each
                // object field is tagged by SerializeObject, so a value of a type it does not
                // handle arrives as null on the other end.
                retVal = MergeByteArrays(
                    SerializeBool(true),                        // just a value -Not NULL     	[1 = true, 0 = false]
                    SerializeInt32(asyncStatusObjectId),
                    SerializeObject(data.WorkerData),			// object - worker object to return with asynchronous call
                    SerializeObject(data.Result),				// object - Result from the driver
                    SerializeObject(data.OwnerData),			// object - any data the asynchronous call sends
                    SerializeString(data.ErrorInformation),		// object - string error message for this asynchronous call
                    SerializeInt32((int)	data.Status)			// object - status of the asynchornous driver call
                );
            }
            // Either one byte, for null, or the flag followed by all six fields.
            return retVal;
        }

        #endregion DateSerialization

        #region SerializationObject
        /// <summary>
        /// Deserializes an object that was serialized using the corresponding SerializeObject method
        /// </summary>
        /// <param name="raw">the byte data to deserialize from</param>
        /// <param name="position">the zero based position to offset to when reading the next bytes</param>
        /// <returns></returns>
        public static object DeserializeObject(byte[] raw, ref Int32 position)
        {
            object returnvalue = null;

            // The two-byte type code selects the decoder. Position then points at the payload,
            // whose length depends on the type.
            ObjectType objectType = (ObjectType)DeserializeInt16(raw, ref position);

            // A code with no case here, like UnknownOrNull, leaves null and uses only the two
            // prefix bytes.
            switch (objectType)
            {
                case ObjectType.UnknownOrNull:
                    returnvalue = null;
                    break;
                case ObjectType.String:
                    // Strings carry their own Int32 length prefix, so a string payload is 4 plus
                    // its encoded byte count.
                    returnvalue = DeserializeString(raw, ref position);
                    break;
                case ObjectType.Int8bit:
                    returnvalue = DeserializeInt8(raw, ref position);
                    break;
                case ObjectType.Int16bit:
                    returnvalue = DeserializeInt16(raw, ref position);
                    break;
                case ObjectType.Int32bit:
                    returnvalue = DeserializeInt32(raw, ref position);
                    break;
                case ObjectType.Int64bit:
                    returnvalue = DeserializeInt64(raw, ref position);
                    break;
                case ObjectType.Uint8bit:
                    returnvalue = DeserializeUInt8(raw, ref position);
                    break;
                case ObjectType.Uint16bit:
                    returnvalue = DeserializeUInt16(raw, ref position);
                    break;
                case ObjectType.Uint32bit:
                    returnvalue = DeserializeUInt32(raw, ref position);
                    break;
                case ObjectType.Uint64bit:
                    returnvalue = DeserializeUInt64(raw, ref position);
                    break;
                case ObjectType.Float:
                    returnvalue = DeserializeFloat(raw, ref position);
                    break;
                case ObjectType.Double:
                    returnvalue = DeserializeDouble(raw, ref position);
                    break;
                case ObjectType.Bytes:
                    // Byte arrays carry their own Int32 length prefix, so their payload is 4 + n
                    // bytes.
                    returnvalue = DeserializeBytes(raw, ref position);
                    break;
            }

            // The result is boxed in the exact type that was sent. A code of 3 returns a boxed
            // Int32, so callers must unbox to Int32, not, for example, to long.
            return returnvalue;
        }

        /*
         * Serializes an object value to a byte array
         * essentially adding type detection code
         * to determine how to read the remote data afterwards using the 
         * BaseConverter.DeserializeObject() method
         */
        public static byte[] SerializeObject(System.Object data)
        {
            // Starts as UnknownOrNull, so a null or unsupported value leaves only the two-byte
            // prefix.
            ObjectType	objectType = ObjectType.UnknownOrNull;
            byte[]		objectBytes = null;
            byte[]		returnBytes = null;

            if (data != null)
            {
                // The checks match the exact runtime type. Values of other types, such as bool,
                // char, decimal or DateTime, match no branch and are sent as code 0, so the
                // receiver gets null.
                if (data is String)
                {
                    objectType = ObjectType.String;
                    objectBytes = SerializeString((String)data);
                }
                else if (data is sbyte)
                {
                    objectType = ObjectType.Int8bit;
                    objectBytes = SerializeInt8((sbyte)data);
                }
                else if (data is Int16)
                {
                    objectType = ObjectType.Int16bit;
                    objectBytes = SerializeInt16((Int16)data);
                }
                else if (data is Int32)
                {
                    objectType = ObjectType.Int32bit;
                    objectBytes = SerializeInt32((Int32)data);
                }
                else if (data is Int64)
                {
                    objectType = ObjectType.Int64bit;
                    objectBytes = SerializeInt64((Int64)data);
                }
                else if (data is byte)
                {
                    objectType = ObjectType.Uint8bit;
                    objectBytes = SerializeUInt8((byte)data);
                }
                else if (data is UInt16)
                {
                    objectType = ObjectType.Uint16bit;
                    objectBytes = SerializeUInt16((UInt16)data);
                }
                else if (data is UInt32)
                {
                    objectType = ObjectType.Uint32bit;
                    objectBytes = SerializeUInt32((UInt32)data);
                }
                else if (data is UInt64)
                {
                    objectType = ObjectType.Uint64bit;
                    objectBytes = SerializeUInt64((UInt64)data);
                }
                else if (data is float)
                {
                    objectType = ObjectType.Float;
                    objectBytes = SerializeFloat((float)data);
                }
                else if (data is double)
                {
                    objectType = ObjectType.Double;
                    objectBytes = SerializeDouble((double)data);
                }
                else if (data is byte[])
                {
                    objectType = ObjectType.Bytes;
                    objectBytes = SerializeBytes((byte[])data);

                }
            }

            // prefix the object with the object type.  if type is unknown
            // just send back a value of 0 for the object type.
            byte[] prefix = SerializeInt16((Int16)objectType);
            // For example, SerializeObject(5) writes code 3 as 03 00 followed by 05 00 00 00 on a
            // little-endian host, six bytes in all, while SerializeObject(null) writes just 00 00.
            if (objectType == ObjectType.UnknownOrNull)
            {
                // only the prefix is sent as indication of the null object
                returnBytes = prefix;
            }
            else
            {
                // The prefix always comes first, because DeserializeObject reads the code before
                // it knows how many payload bytes follow.
                returnBytes = MergeByteArrays(
                    prefix,
                    objectBytes
                    );
            }
            // Always at least two bytes long.
            return returnBytes;
        }
        #endregion SerializationObject

        #region Type serialization

        /// <summary>
        /// Deserializes a Type that was previously serialized with the SerializeType method
        /// </summary>
        /// <param name="raw">the byte data to deserialize from</param>
        /// <param name="position">the zero based position to offset to when reading the next bytes</param>
        /// <returns></returns>
        public static Type DeserializeType(byte[] raw, ref Int32 position)
        {
            Type returnType = null;

            // Reads the two-byte code written by SerializeType and maps it back to the matching
            // interface type from Types.
            TransportType transportType = (TransportType)DeserializeInt16(raw, ref position);
            // Code 0 and any code missing from the switch both return null after reading two
            // bytes.
            switch (transportType)
            {
                case TransportType.UnknownOrNull:
                    returnType = null;
                    break;
                case TransportType.ValueIndex1:
                    returnType = typeof(Types.IAttrValueIndex1);
                    break;
                case TransportType.ValueIndex2:
                    returnType = typeof(Types.IAttrValueIndex2);
                    break;
                case TransportType.ValueIndex3:
                    returnType = typeof(Types.IAttrValueIndex3);
                    break;
                case TransportType.ValueIndex4:
                    returnType = typeof(Types.IAttrValueIndex4);
                    break;
                case TransportType.BitEnum1:
                    returnType = typeof(Types.IAttrValueBitEnum1);
                    break;
                case TransportType.BitEnum2:
                    returnType = typeof(Types.IAttrValueBitEnum2);
                    break;
                case TransportType.BitEnum3:
                    returnType = typeof(Types.IAttrValueBitEnum3);
                    break;
                case TransportType.BitEnum4:
                    returnType = typeof(Types.IAttrValueBitEnum4);
                    break;
                case TransportType.Enum1:
                    returnType = typeof(Types.IAttrValueEnum1);
                    break;
                case TransportType.Enum2:
                    returnType = typeof(Types.IAttrValueEnum2);
                    break;
                case TransportType.Enum3:
                    returnType = typeof(Types.IAttrValueEnum3);
                    break;
                case TransportType.Enum4:
                    returnType = typeof(Types.IAttrValueEnum4);
                    break;
                case TransportType.Int1:
                    returnType = typeof(Types.IAttrValueSignedInteger1);
                    break;
                case TransportType.Int2:
                    returnType = typeof(Types.IAttrValueSignedInteger2);
                    break;
                case TransportType.Int3:
                    returnType = typeof(Types.IAttrValueSignedInteger3);
                    break;
                case TransportType.Int4:
                    returnType = typeof(Types.IAttrValueSignedInteger4);
                    break;
                case TransportType.UInt1:
                    returnType = typeof(Types.IAttrValueUnsignedInteger1);
                    break;
                case TransportType.UInt2:
                    returnType = typeof(Types.IAttrValueUnsignedInteger2);
                    break;
                case TransportType.UInt3:
                    returnType = typeof(Types.IAttrValueUnsignedInteger3);
                    break;
                case TransportType.UInt4:
                    returnType = typeof(Types.IAttrValueUnsignedInteger4);
                    break;
                case TransportType.StringPackedAscii:
                    returnType = typeof(Types.IParamValueStringPackedAscii);
                    break;
                case TransportType.StringAscii:
                    returnType = typeof(Types.IParamValueStringAscii);
                    break;
                case TransportType.ValueReal4:
                    returnType = typeof(Types.IAttrValueReal4);
                    break;
                case TransportType.ValueReal8:
                    returnType = typeof(Types.IAttrValueReal8);
                    break;
                case TransportType.ValueDate:
                    returnType = typeof(Types.IParamValueDate);
                    break;
                case TransportType.ValueTimeValue:
                    returnType = typeof(Types.IParamValueTimeValue);
                    break;
            }
            // The returned Type is one of the fixed Types interfaces or null; no other type can
            // come out of this method.
            return returnType;
        }

        /// <summary>
        /// Serializes a Type object
        /// </summary>
        /// <param name="data">the value to serialize</param>
        /// <returns>an array of bytes containing the serialized Type object</returns>
        public static byte[] SerializeType(Type data)
        {
            // Starts at UnknownOrNull, so null or any type not listed below is written as code 0
            // and read back as null.
            TransportType transportType = TransportType.UnknownOrNull;

            if (data != null)
            {
                // The comparison is by exact Type identity, so a class implementing one of these
                // interfaces, or an interface derived from one, does not match and is written as
                // code 0.
                if (data == typeof(Types.IParamValueStringPackedAscii))
                {
                    transportType = TransportType.StringPackedAscii;
                }
                else if (data == typeof(Types.IParamValueStringAscii))
                {
                    transportType = TransportType.StringAscii;
                }
                else if (data == typeof(Types.IAttrValueIndex1))
                {
                    transportType = TransportType.ValueIndex1;
                }
                else if (data == typeof(Types.IAttrValueIndex2))
                {
                    transportType = TransportType.ValueIndex2;
                }
                else if (data == typeof(Types.IAttrValueIndex3))
                {
                    transportType = TransportType.ValueIndex3;
                }
                else if (data == typeof(Types.IAttrValueIndex4))
                {
                    transportType = TransportType.ValueIndex4;
                }
                else if (data == typeof(Types.IAttrValueBitEnum1))
                {
                    transportType = TransportType.BitEnum1;
                }
                else if (data == typeof(Types.IAttrValueBitEnum2))
                {
                    transportType = TransportType.BitEnum2;
                }
                else if (data == typeof(Types.IAttrValueBitEnum3))
                {
                    transportType = TransportType.BitEnum3;
                }
                else if (data == typeof(Types.IAttrValueBitEnum4))
                {
                    transportType = TransportType.BitEnum4;
                }
                else if (data == typeof(Types.IAttrValueEnum1))
                {
                    transportType = TransportType.Enum1;
                }
                else if (data == typeof(Types.IAttrValueEnum2))
                {
                    transportType = TransportType.Enum2;
                }
                else if (data == typeof(Types.IAttrValueEnum3))
                {
                    transportType = TransportType.Enum3;
                }
                else if (data == typeof(Types.IAttrValueEnum4))
                {
                    transportType = TransportType.Enum4;
                }
                else if (data == typeof(Types.IAttrValueSignedInteger1))
                {
                    transportType = TransportType.Int1;
                }
                else if (data == typeof(Types.IAttrValueSignedInteger2))
                {
                    transportType = TransportType.Int2;
                }
                else if (data == typeof(Types.IAttrValueSignedInteger3))
                {
                    transportType = TransportType.Int3;
                }
                else if (data == typeof(Types.IAttrValueSignedInteger4))
                {
                    transportType = TransportType.Int4;
                }
                else if (data == typeof(Types.IAttrValueUnsignedInteger1))
                {
                    transportType = TransportType.UInt1;
                }
                else if (data == typeof(Types.IAttrValueUnsignedInteger2))
                {
                    transportType = TransportType.UInt2;
                }
                else if (data == typeof(Types.IAttrValueUnsignedInteger3))
                {
                    transportType = TransportType.UInt3;
                }
                else if (data == typeof(Types.IAttrValueUnsignedInteger4))
                {
                    transportType = TransportType.UInt4;
                }
                else if (data == typeof(Types.IAttrValueReal4))
                {
                    transportType = TransportType.ValueReal4;
                }
                else if (data == typeof(Types.IAttrValueReal8))
                {
                    transportType = TransportType.ValueReal8;
                }
                else if (data == typeof(Types.IParamValueDate))
                {
                    transportType = TransportType.ValueDate;
                }
                else if (data == typeof(Types.IParamValueTimeValue))
                {
                    transportType = TransportType.ValueTimeValue;
                }
            }
            // Always two bytes, so the reader can read a type code without knowing its value in
            // advance.
            return SerializeInt16((Int16)transportType);
        }

        #endregion Type serialization
    }
}
