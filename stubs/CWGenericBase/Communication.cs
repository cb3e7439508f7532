// Stand-in for the vendor's DTM framework communication (ZenbeFen.Communication and
// ZenbeFen.Communication.Telralor), which is not part of the repo: transactions, their queue and
// callback, and a communication channel in place of the frame's bus: it answers a device
// description of the DD library as the device on the bus. Only what the DTM and the
// framework stand-in use.
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace ZenbeFen.Communication
{
    public enum TRANSACTION_TYPE { TT_VALIDATION, TT_UPLOAD, TT_DOWNLOAD }

    public enum BLOCK_RESULT { STATE_OK, STATE_ERROR }

    public enum COMM_ERROR { COMM_OK }

    /// <summary>
    /// Type and result of a transaction.
    /// </summary>
    public class TransactionBlock
    {
        public TRANSACTION_TYPE Type;
        public BLOCK_RESULT BlockResult;
    }

    /// <summary>
    /// A transaction with the device over the communication reference of a connection.
    /// </summary>
    public class BaseTransactionInfo
    {
        public readonly string Id;
        public readonly string CommunicationReference;
        public readonly TransactionBlock TBlock = new TransactionBlock();

        public BaseTransactionInfo(string id, string communicationReference)
        {
            Id = id;
            CommunicationReference = communicationReference;
        }
    }

    /// <summary>
    /// Transactions to run one after the other.
    /// </summary>
    public class TransactionQueue : Queue
    {
    }

    /// <summary>
    /// Gets the response of each transaction.
    /// </summary>
    public interface ITransactionCallback
    {
        void OnTransactionResponse(BaseTransactionInfo TInfo);
    }

    /// <summary>
    /// The connection a channel made: its reference and the bus address of the device.
    /// </summary>
    public class BaseCommConnectInfo
    {
        public readonly string CommunicationReference;
        public readonly long BusAddress;

        public BaseCommConnectInfo(string communicationReference, long busAddress)
        {
            CommunicationReference = communicationReference;
            BusAddress = busAddress;
        }
    }
}

namespace ZenbeFen.Communication.Telralor
{
    /// <summary>
    /// A TELRALOR command and its response: response code, communication error and data.
    /// </summary>
    public class TELRALORTransactionInfo : BaseTransactionInfo
    {
        public readonly int Command;
        public int CommandResponse;
        public COMM_ERROR CommError;
        public byte[] DataResponse;

        public TELRALORTransactionInfo(string id, string communicationReference, int command)
            : base(id, communicationReference)
        {
            Command = command;
        }
    }

    /// <summary>
    /// The frame's TELRALOR channel with one device on it: the device whose description (a file of
    /// the DD library, see stubs/DDInterpreter/SampleDevice.xml) it is made with. It answers
    /// command 0 with the device's identity in the 22-byte layout of revision 7 (expanded device
    /// type in bytes 1-2, universal revision in byte 4, device revision in byte 5, manufacturer in
    /// bytes 17-18) and every other command with response code 64 (not implemented).
    /// </summary>
    public class TelralorChannel
    {
        private const int NotImplemented = 64;
        private readonly uint _manufacturerId, _deviceTypeId, _deviceRevision;

        public TelralorChannel(string deviceDescriptionFile)
        {
            XmlDocument description = new XmlDocument();
            description.Load(deviceDescriptionFile);
            _manufacturerId = Number(description.DocumentElement.GetAttribute("ManufacturerId"));
            _deviceTypeId = Number(description.DocumentElement.GetAttribute("DeviceTypeId"));
            _deviceRevision = Number(description.DocumentElement.GetAttribute("DeviceRevision"));
        }

        private static uint Number(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : uint.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Connects to the device at the bus address.
        /// </summary>
        public BaseCommConnectInfo Connect(long busAddress)
        {
            return new BaseCommConnectInfo(Guid.NewGuid().ToString(), busAddress);
        }

        /// <summary>
        /// Runs a TELRALOR transaction; any other transaction ends with an error.
        /// </summary>
        public void Transact(BaseTransactionInfo transaction)
        {
            TELRALORTransactionInfo telralor = transaction as TELRALORTransactionInfo;
            if (telralor == null)
            {
                transaction.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
            }
            else if (telralor.Command == 0)
            {
                byte[] identity = new byte[22];
                identity[0] = 254;
                identity[1] = (byte)(_deviceTypeId >> 8);
                identity[2] = (byte)_deviceTypeId;
                identity[3] = 5;
                identity[4] = 7;
                identity[5] = (byte)_deviceRevision;
                identity[17] = (byte)(_manufacturerId >> 8);
                identity[18] = (byte)_manufacturerId;
                telralor.CommandResponse = 0;
                telralor.DataResponse = identity;
            }
            else
            {
                telralor.CommandResponse = NotImplemented;
                telralor.DataResponse = new byte[0];
            }
        }
    }
}
