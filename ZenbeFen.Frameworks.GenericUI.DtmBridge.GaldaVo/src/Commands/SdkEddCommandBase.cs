/*
 * Base for commands that act on one EDD entity. It holds a required non-null context and resolves
 * entity names to SDK object IDs through the SDK manager. An entity whose access type is READ asks
 * for a read ID; any other access type asks for a read-write ID.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public abstract class SdkEddCommandBase : SdkCommandBase, IEddCommand
	{
		private readonly IEddEntity _Context;

		protected SdkEddCommandBase(SdkDtmBridgeBase dtmBridge, IEddEntity context)
			: base(dtmBridge)
		{
			DbC.RequireParameterNotNull(this, context);
			_Context = context;
		}

		#region IEddCommand Members
		public IEddEntity Context
		{
			get { return _Context; }
		}
		#endregion

		protected ISDKDDObjectID GetSdkObjectID(IEddEntity context)
		{
			DbC.RequireParameterNotNull(this, context);
			var accessType = context.GetAccessType();
			enumSDKAccessType sdkAccessType = (accessType == EddDataTypes.EddAccessType.READ) ?
				enumSDKAccessType.SDKAccessTypeRead : enumSDKAccessType.SDKAccessType_READ_WRITE;
			return GetSdkObjectID(context.EntityName, sdkAccessType);
		}

		protected ISDKDDObjectID GetSdkObjectID(string entityName, enumSDKAccessType sdkAccessType)
		{
			DbC.Require(this, !GuiHelper.IsNullOrEmptyString(entityName), "The 'entityName' argument is an empty string.");
			// A value of -1 means no access type was chosen; the DtmSettings RootMenuAccess
			// setting then decides, using the same READ versus read-write mapping.
			if (sdkAccessType == (enumSDKAccessType)(-1))
			{
				sdkAccessType = (DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess == EddDataTypes.EddAccessType.READ) ?
				     enumSDKAccessType.SDKAccessTypeRead : enumSDKAccessType.SDKAccessType_READ_WRITE;
			}
			var sdkObjectId = DtmBridge.SdkManager.GetObjectID(sdkAccessType, entityName);
			// A missing ID is only logged at debug level and returned as null, so callers must
			// check it; SdkEddEnterCommand turns null into a failed finish.
			if (sdkObjectId == null)
			{
				Log.Debug(this, String.Format("Unable get ISDKDDObjectID instance by entity name: {0} ({1}).", entityName, sdkAccessType));
			}
			return sdkObjectId;
		}
	} // eof class
} // eof namespace
