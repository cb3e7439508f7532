using System;
using System.Text;

namespace DeviceDriver
{
    /// <summary>
    /// Manages static texts as reference names.
    /// </summary>
    public class CStaticTextReference : CDataStorage
    {
        #region Members

        /// <summary>
        /// Prefix to identify the static text inside the reference string.
        /// </summary>
        private static string _cstrTLONamePrefix = "__DDC_STATICTEXT_";

        /// <summary>
        /// TLO-ID for the static text.
        /// </summary>
        private short _shTLOID;

        /// <summary>
        /// Stores the static text.
        /// </summary>
        private string _strStaticText;
        

        #endregion


        #region Public Methods

        /// <summary>
        /// Constructor; the TLO name is generated from the static text.
        /// </summary>
        public CStaticTextReference(string strStaticText) : base(GenerateTLOName(strStaticText))
        {
            _strStaticText = strStaticText;
        }

        /// <summary>
        /// Generates the TLO reference name from the given static text.
        /// </summary>
        /// <param name="strStaticText">
        /// The static text to create a TLO name for.
        /// </param>
        /// <returns>
        /// The TLO name string contaminted by a special prefix and the 
        /// base64-encoded static text.
        /// </returns>
        /// <see cref="IsStaticTextTLOName(string)" />
        public static string GenerateTLOName(string strStaticText)
        {
            // A null text encodes to an empty string, so the name is then the bare prefix.
            string strEncoded = null;

            strEncoded = String.Empty;
            if( strStaticText != null )
            {
                // Base64 over the UTF-8 bytes keeps any text, including non-ASCII, inside the
                // name, and GenerateTLOName always gives the same name for the same text.
                strEncoded = Convert.ToBase64String( Encoding.UTF8.GetBytes( strStaticText ) );
            }

            // The prefix is what IsStaticTextTLOName tests for, so both methods must use the same
            // constant.
            return _cstrTLONamePrefix + strEncoded;
        }

        /// <summary>
        /// Checks if this TLO name belongs to a static text.
        /// </summary>
        /// <param name="strTLOName">
        /// The TLO name to check.
        /// </param>
        /// <returns>
        /// True if the given TLO name string is a static text, otherwise false.
        /// </returns>
        /// <see cref="GenerateTLOName(string)" />
        public static bool IsStaticTextTLOName(string strTLOName)
        {
            Boolean bIsFlag = false;

            if (strTLOName != null)
            {
                // This is an ordinal-free, culture-sensitive prefix test and only checks the
                // start; a name made of the prefix alone also counts.
                bIsFlag = strTLOName.StartsWith(_cstrTLONamePrefix);
            }

            return bIsFlag;
        }

        /// <summary>
        /// Sets the unique TLO-id for this static text.
        /// </summary>
        /// <param name="shTLOID">
        /// The TLO-id to set.
        /// </param>
        public void SetTLOID(short shTLOID)
        {
            _shTLOID = shTLOID;
        }

        /// <summary>
        /// Gets the unique TLO-id for this static text.
        /// </summary>
        /// <returns>
        /// The static text TLO-id.
        /// </returns>
        public short GetTLOID()
        {
            return _shTLOID;
        }

		/// <summary>
		/// Gets the item's labed.
		/// </summary>
		/// <param name="strLabel">The item's labed.</param>
		/// <returns>
		/// 0 if evaluation is successful and 1 otherwise.
		/// </returns>
        public override unsafe int Label(std.ar* strLabel)
        {
            // Failure is returned both when no text is set and when marshaling yields an empty
            // string.
            int iReturn = 1; // failure

			if( _strStaticText != null )
            {
                CDefinitions.MarshalStringW( _strStaticText, strLabel );
                if (strLabel->size() > 0u)
                {
                    iReturn = 0; // success
                }
            }

            return iReturn;
        }

        #endregion
    }
}
