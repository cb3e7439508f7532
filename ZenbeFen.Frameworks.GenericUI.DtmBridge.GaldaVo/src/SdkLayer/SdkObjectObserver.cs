/*
 * Decorates an SDK object observer with an entity name, an access type and, when known, the entity
 * it belongs to. The two observer lookups go straight to the wrapped observer; the added values
 * are fixed at construction and only exposed as properties.
 */
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

using CoDIA.Infrastructure.DesignByContract;

using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	public class SdkObjectObserver : ISDKObjectObserver
	{
		private readonly ISDKObjectObserver _ObjectObserver;
		private readonly IEddEntity _Context;
		private readonly string _EntityName;
		private readonly EddAccessType _AccessType;

		public SdkObjectObserver(ISDKObjectObserver objectObserver, IEddEntity context, EddAccessType accessType)
		{
			DbC.RequireParameterNotNull(this, objectObserver);
			DbC.RequireParameterNotNull(this, context);

			_ObjectObserver = objectObserver;

			_Context = context;
			// The name is copied from the context once, so it keeps the value the context had at
			// construction.
			_EntityName = context.EntityName;
			_AccessType = accessType;
		}

		/// <summary>
		/// For when only a name is known: Context stays null and the name is not checked, so it may
		/// be null.
		/// </summary>
		public SdkObjectObserver(ISDKObjectObserver objectObserver, string entityName, EddAccessType accessType)
		{
			DbC.RequireParameterNotNull(this, objectObserver);

			_ObjectObserver = objectObserver;

			_Context = null;
			_EntityName = entityName;
			_AccessType = accessType;
		}

		#region ISDKObjectObserver Implementation ================================================= 

		public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver idStdAttributeObserver)
		{
			return _ObjectObserver.GetStdAttributeObserver(idStdAttributeObserver);
		}

		public ISDKObserver GetAttributeObserver(string strProgID)
		{
			return _ObjectObserver.GetAttributeObserver(strProgID);
		}

		#endregion ================================================================================ 

		#region Properties ========================================================================= 

		public string EntityName
		{
			get { return _EntityName; }
		}

		public EddAccessType AccessType
		{
			get { return _AccessType; }
		}

		public IEddEntity Context
		{
			get { return _Context; }
		}

		#endregion ================================================================================
	}
}
