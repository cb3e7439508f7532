/*
 * Holds a reference to a TLO as its kind, its offline id and its name, and converts it to bytes
 * and back. SerializeValueReference writes kind, id and name in that order, and
 * DeserializeValueReference reads them in the same order.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
    /// <summary>
    /// This is a reference to a TLO.
    /// </summary>
    [Serializable]
    public class CAttrValueReference : CAttributeValueBase, IAttrValueReference
    {
        private eTLOKind _kind;
        private short _tloId;     // offline TLO unique identifier. 
        // Lifetime beyond start-up phase is not guaranteed!
        private string _name;

        /// <summary>
        /// Copies the three fields from the source once, so later changes to the source are not
        /// seen here.
        /// </summary>
        public CAttrValueReference(IAttrValueReference value)
        {
            _kind = value.GetKind();
            _tloId = value.GetTLOId();
            _name = value.GetName();
        }

        public CAttrValueReference(eTLOKind kind, short tloId, string name)
        {
            _kind = kind;
            _tloId = tloId;
            _name = name;
        }


        public byte[] SerializeValueReference()
        {
            byte[][] raw = new byte[3][];

            int pos = 0;
            raw[pos++] = BaseConverter.SerializeInt8((sbyte)_kind);
            raw[pos++] = BaseConverter.SerializeInt16(_tloId);
            raw[pos++] = BaseConverter.SerializeString(_name);

            return BaseConverter.MergeByteArrays(raw);
        }

        public static CAttrValueReference DeserializeValueReference(byte[] raw, ref int position)
        {
            // C# evaluates constructor arguments left to right, so the three reads consume the
            // buffer in the order the fields were written. Reordering the arguments would misread
            // the stream.
            return new CAttrValueReference((eTLOKind)BaseConverter.DeserializeInt8(raw, ref position),
                                           BaseConverter.DeserializeInt16(raw, ref position),
                                           BaseConverter.DeserializeString(raw, ref position));
        }

        #region IAttrValueReference Members

        public eTLOKind GetKind()
        {
            return _kind;
        }

        public short GetTLOId()
        {
            return _tloId;
        }

        public string GetName()
        {
            return _name;
        }

        #endregion
    }
}
