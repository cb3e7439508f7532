/*
 * Wraps an ISDKModule so every interface call goes unchanged to the wrapped module, with return
 * values and ref arguments handed back as the module leaves them. The class is serializable and
 * COM-visible, but the wrapped module is excluded from serialization, so a deserialized copy holds
 * no module.
 */
using System;

using CoDIA.Infrastructure.DesignByContract;

using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class SdkModulePureWrapper : ISDKModule
	{
		// This object isn't serializable
		[NonSerialized]
		private readonly ISDKModule _SdkModule = null;

		public SdkModulePureWrapper(ISDKModule sdkModule)
		{
			// A null module is refused here because every member uses the field without a check.
			DbC.RequireParameterNotNull(this, sdkModule);

			_SdkModule = sdkModule;
		}

		#region ISDKModule Members ================================================================

		public void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
		{
			_SdkModule.OnConnectionStatusChange(BusID, iStatus);
		}

		public void UnlockGUI()
		{
			_SdkModule.UnlockGUI();
		}

		public enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
		{
			return _SdkModule.QueryDestroyModule(moduleID);
		}

		public void Disconnect()
		{
			_SdkModule.Disconnect();
		}

		public void SetPersistentData(object varData)
		{
			_SdkModule.SetPersistentData(varData);
		}

		public enumSDKQueryDisconnectResult QueryDisconnect()
		{
			return _SdkModule.QueryDisconnect();
		}

		public bool OnIdle(int lCount)
		{
			return _SdkModule.OnIdle(lCount);
		}

		/// <summary>
		/// PrintData is passed by reference, so a value the module writes into it reaches the
		/// caller.
		/// </summary>
		public bool OnPrint(ref object PrintData, int lType)
		{
			return _SdkModule.OnPrint(ref PrintData, lType);
		}

		public object GetModuleKey()
		{
			return _SdkModule.GetModuleKey();
		}

		public void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
		{
			_SdkModule.Initialize(moduleID, lFunctionId, bstrInitialization, pSDKManager);
		}

		public object GetPersistentData()
		{
			return _SdkModule.GetPersistentData();
		}

		public void OnLanguageIDChange(string bstrNewLanguageID)
		{
			_SdkModule.OnLanguageIDChange(bstrNewLanguageID);
		}

		/// <summary>
		/// As with OnPrint, the module may replace the XML document the caller passed in.
		/// </summary>
		public bool OnFdtPrint(ref string xmlDocument)
		{
			return _SdkModule.OnFdtPrint(ref xmlDocument);
		}

		public void LockGUI()
		{
			_SdkModule.LockGUI();
		}

		#endregion ================================================================================ 
	}
}
