using CWGenericBase;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Overview: This is the list of constants defining the DTM. *_PROG_ID's may not
    /// be changed to be able to have binary compatible C# implementations.
	/// </summary>
	internal sealed class CustomDefinitions : CustomDefinitionsBase
	{
        #region public constants

        /// <summary>
        /// This is the name of the DTM that is used in messages to the user
        /// </summary>
        public const string DTM_NAME = "DTM-TELRALOR";

        /// <summary>
        /// This prefix is added to the DeviceTypeName from the uploaded eddies to identify
        /// the DTM in messages to the user and in the DTM catalog.
        /// It may not be empty!
        /// </summary>
        public const string DEVICE_TYPE_NAME_PREFIX = "";

        /// <summary>
        /// This suffix is added to the DeviceTypeName from the uploaded eddies to identify
        /// the DTM in messages to the user and in the DTM catalog.
        /// It may not be empty!
        /// </summary>
        public const string DEVICE_TYPE_NAME_SUFFIX = " Rev ";

        /// <summary>
        /// This suffix is added to the DeviceTypeName from the uploaded eddies,
        /// automatically generated concatenated to the end of the device name
        /// </summary>
        public const string DEVICE_TYPE_NAME_ADDITION = "";

        /// <summary>
        /// This is the name of the DTM in no license mode
        /// </summary>
        public const string NOT_LICENSED_DEVICE_TYPE_NAME = "The Honeywell Analytics DTM-TELRALOR is not licensed";

        /// <summary>
        /// This is the vendor name of the DTM in no license mode
        /// </summary>
        public const string NOT_LICENSED_DEVICE_TYPE_VENDOR = "Honeywell Analytics";

        /// <summary>
        /// This is the vendor of this DTM
        /// </summary>
        public const string DTM_VENDOR_NAME = "Honeywell Analytics";

        /// <summary>
        /// This is the developer key for the license server. If <see cref="CustomDTM.MD5_ENCRYPTION"/> 
        /// is set to <value>true</value> the encrypted key has to be stored here. 
        /// </summary>
        public const string DTM_DEVELOPER_KEY = "<DTM_DEVELOPER_KEY>";

        /// <summary>
        /// This is the suffix that is added to the choosen vendor name to
        /// identify the DTM in messages to the user and the DTM catalog.
        /// (leave empty for no suffix)
        /// </summary>
        public const string DTM_VENDORNAME_SUFFIX = "";

        /// <summary>
        /// This is the Class ID of the DTMHART_VALNENEX_002 (icoClassID) 
        /// It has to be changed if a new DTM is created from scratch, but
        /// should stay fixed if the DTM is changed afterwards!
        /// </summary>
        public const string DTM_CLASS_ID = "6B8D82A6-DE34-4A64-91AC-CB09F38FD1AA";

        /// <summary>
        /// This is the Program ID of the DTMHART_VALNENEX_002 (iProgID)
        /// It has to be changed if a new DTM is created from scratch, but
        /// should stay fixed if the DTM is changed afterwards!
        /// </summary>
        public const string DTM_PROG_ID = "DDFDTFrameWork.DTMHART_VALNENEX_002";

        /// <summary>
        /// This is the Program ID of the DTM GUI (iguiProgID) 
        /// It has to be changed if a new DTM is created from scratch, 
		/// but should stay fixed if the DTM is changed afterwards!
        /// </summary>
        public const string DTM_GUI_PROG_ID = "DTM.TELRALOR.SDKMODULE.EDDUI.VALNENEX_002";

        /// <summary>
        /// This is the Program ID of the DTM's About Box (icopbProgID)
        /// It has to be changed if a new DTM is created from scratch, but
        /// should stay fixed if the DTM is changed afterwards!
        /// </summary>
        public const string DTM_ABOUT_BOX_PROG_ID = "ZenbeFen.AboutBox.CDTMHART_VALNENEX_002_AboutBox";

        /// <summary>
        /// This is the assemblies key file (isKeyFile)
        /// It is relative to this directory.
        /// NOTE: Use always the same key file for all the ZenbeFen assemblies.
        /// If the DTM does not use any ZenbeFen assembly they can differ.
        /// </summary>
		public const string ASSEMBLY_KEY_FILE = @"..\..\iDTMHART_DDFDTFramework_VALNENEX_002.snk";

        #endregion public constants

        #region private constants

        /// <summary>
        /// multi language resource string if a device is not instantiated due to no License is available
        /// </summary>
        public const string RES_INSTANTIATION_NOT_LICENSED_EN = "The Honeywell Analytics DTM-TELRALOR is not licensed";

        /// <summary>
        /// multi language resource string if a device is not instantiated due to no License is available
        /// </summary>
        public const string RES_INSTANTIATION_NOT_LICENSED_DE = "The Honeywell Analytics DTM-TELRALOR is not licensed";

        #endregion private constants

        /// <summary>
        /// enable the generation of the Audit Trail log file
        /// </summary>
        public const bool ENABLE_AUDIT_TRAIL_LOG = true;
	} // CustomDefinitions
} // namespace DDFDTFrameWork
