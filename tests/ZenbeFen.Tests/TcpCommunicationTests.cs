/*
 * Runs two TcpClientServer endpoints over loopback. The server answers each request with its
 * header and the request's string reversed, and the client passes every reply to a WaitPool that
 * wakes the waiter with the matching reply id. Request allocates an id, sends a framed message
 * carrying it, and returns the id for a later wait. The tests check that waits in any order get
 * their own reply, and that a disconnect releases waiters with no result. A theory serialises each
 * attribute value kind, reads it back and serialises the copy, comparing lengths and bytes.
 */
using System;
using System.Threading;
using TcpCommunication;
using TcpCommunication.Attributes;
using Types;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The TCP link between proxy and host: framed requests over loopback matched to their replies
    /// by the wait pool, and attribute values on the wire.
    /// </summary>
    public class TcpCommunicationTests : IDisposable, ILogger
    {
        private readonly TcpClientServer _server;
        private readonly TcpClientServer _client;
        private readonly WaitPool _waitPool = new WaitPool();
        /// <summary>
        /// Set from Connect; the constructor rejects zero, which marks a failed connection.
        /// </summary>
        private int _connectionId;

        /// <summary>
        /// Logging is disabled and Log drops every line; the instance is passed to both endpoints
        /// only as their logger.
        /// </summary>
        bool ILogger.Enabled
        {
            get { return false; }
        }

        void ILogger.Log(string text)
        {
        }

        public TcpCommunicationTests()
        {
            _server = new TcpClientServer(null, this);
            _client = new TcpClientServer(null, this);
            // The server answers every request with its header and the request's text reversed.
            _server.MessageReceived += delegate(byte[] message)
            {
                // Offset 6 skips the header bytes ahead of the string. MessageHeader copies those
                // bytes into the reply, so it keeps the request's reply id.
                int position = 6;
                char[] text = BaseConverter.DeserializeString(message, ref position).ToCharArray();
                Array.Reverse(text);
                // The broadcast id sends to every connection, which here is only the client.
                _server.Send(TcpClientServer._ConnectionIdBroadCast, BaseConverter.MessageHeader(message),
                    BaseConverter.SerializeString(new string(text)));
            };
            // Each received message goes to the wait pool, which uses the reply id in it to wake
            // the matching waiter.
            _client.MessageReceived += _waitPool.Trigger;
            // The client connects to the value that the server's Listen returns.
            _connectionId = _client.Connect(_server.Listen());
            Assert.NotEqual(0, _connectionId);
        }

        public void Dispose()
        {
            // The client shuts down first, then the server.
            _client.ShutDown();
            _server.ShutDown();
        }

        private int Request(string text)
        {
            // The id is allocated before sending, so a fast reply already has a registered waiter.
            int replyId = _waitPool.Alloc();
            // Send must accept the message. The server ignores the message type, which here only
            // gives the frame a valid header.
            Assert.True(_client.Send(_connectionId, BaseConverter.SerializeMessageType(TcpMessageType.IAttributeIDTableGetTLOName),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), BaseConverter.SerializeReplyId(replyId),
                BaseConverter.SerializeString(text)));
            return replyId;
        }

        [Fact]
        public void RepliesReachTheirWaitersByReplyId()
        {
            int first = Request("first");
            int second = Request("second");
            // Waiting for the second reply first shows matching by id rather than by arrival:
            // second gives "dnoces", then first gives "tsrif".
            Assert.Equal("dnoces", _waitPool.WaitString(second));
            Assert.Equal("tsrif", _waitPool.WaitString(first));
        }

        [Fact]
        public void LostLinkWakesTheWaiters()
        {
            // As the proxy does, a disconnect releases every waiter without a reply.
            _client.ConnectionStateChanged += delegate(TcpClientServer.ConnectionState state, int id)
            {
                if (state == TcpClientServer.ConnectionState.Disconnected)
                {
                    // The handler runs on the client and wakes every pending waiter at once.
                    _waitPool.TriggerAll();
                }
            };
            // This id is never sent, so only the disconnect handler can release it. WaitFinal then
            // yields null.
            int replyId = _waitPool.Alloc();
            _server.ShutDown();
            Assert.Null(_waitPool.WaitFinal(replyId));
        }

        /// <summary>
        /// Covers null and one instance of each value kind. Nested kinds reuse the same real-valued
        /// list.
        /// </summary>
        public static TheoryData<IAttributeValueBase> Values()
        {
            CAttrValueSingleValueList list = new CAttrValueSingleValueList(eOnOfflineIdx.Offline,
                new IAttributeValueBase[] { new CAttrValueReal4(1.5f), new CAttrValueReal4(-2f) },
                new tListItemFlags[] { tListItemFlags.cVisible, tListItemFlags.cVisible });
            return new TheoryData<IAttributeValueBase>
            {
                null,
                new CAttrValueHandling(eHandling.ReadWrite), new CAttrValueIndex1(1), new CAttrValueIndex2(2),
                new CAttrValueIndex3(3), new CAttrValueIndex4(4), new CAttrValueReal4(1.25f), new CAttrValueReal8(-3.5),
                new CAttrVariableType(typeof(float), default(tParamType)), new CAttrValueBoolean(true),
                new CAttrValueImageData(new byte[] { 1, 2, 3 }), new CAttrValueImagePath("pic.png"),
                new CParamValueStringPackedAscii("PACKED"), new CParamValueStringPassword("secret"),
                new CParamValueStringAscii("ascii"), new CParamValueString("text"), new CAttrValueStringId("|en|Label"),
                new CAttrValueBitEnum1(1), new CAttrValueBitEnum2(2), new CAttrValueBitEnum3(3), new CAttrValueBitEnum4(4),
                new CAttrValueEnum1(5), new CAttrValueEnum2(6), new CAttrValueEnum3(7), new CAttrValueEnum4(8),
                new CAttrValueSignedInteger1(-1), new CAttrValueSignedInteger2(-2), new CAttrValueSignedInteger3(-3),
                new CAttrValueSignedInteger4(-4), new CAttrValueUnsignedInteger1(1), new CAttrValueUnsignedInteger2(2),
                new CAttrValueUnsignedInteger3(3), new CAttrValueNamedSize(default(eNamedSize)),
                new CAttrValueOrientation(default(eOrientation)), new CAttrValueScaling(default(eScaling)),
                new CAttrValueChartType(default(eChartType)), new CAttrValueLineType(default(eLineType), 7),
                new CAttrValueWaveFormType(default(eWaveFormType)), new CParamValueDate(new DateTime(2013, 5, 4).Ticks),
                new CParamValueTimeValue(3200), new CAttrValueReference(eTLOKind.eTLO_Variable, 12, "PV"),
                new CAttrValueReferenceList(eOnOfflineIdx.Offline, new short[] { 1, 2 }, new[] { "a", "b" },
                    new[] { eTLOKind.eTLO_Variable, eTLOKind.eTLO_Method }, new[] { tListItemFlags.cVisible, tListItemFlags.cVisible }),
                new CAttrValueRange(eOnOfflineIdx.Offline, new[] { 0x10007 }, new[] { 0x20007 }, new[] { tListItemFlags.cVisible }),
                list,
                new CAttrValueWaveFormHorizontalData(list), new CAttrValueWaveFormVerticalData(list),
                new CAttrValueWaveFormXYData(list, list), new CAttrValueWaveFormYTData(new CAttrValueReal4(0f), new CAttrValueReal4(1f), list),
            };
        }

        [Theory]
        [MemberData(nameof(Values))]
        public void AttributeValuesSurviveTheWire(IAttributeValueBase value)
        {
            // Offline index is used for both serialisations, so the two byte arrays are
            // comparable.
            byte[] data = CAttributeValueBase.Serialize(value, null, eOnOfflineIdx.Offline);
            int position = 0;
            CAttributeValueBase copy = CAttributeValueBase.Deserialize(data, ref position);
            // Position must land exactly at the end, so every byte was consumed. Null must stay
            // null, and the copy must serialise to identical bytes, which compares values without
            // each type's Equals.
            Assert.Equal(data.Length, position);
            Assert.Equal(value == null, copy == null);
            Assert.Equal(data, CAttributeValueBase.Serialize(copy, null, eOnOfflineIdx.Offline));
        }
    }
}
