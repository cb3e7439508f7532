/*
 * Turns requests for custom observers into observers backed by a native SDK manager. An observer
 * type is mapped by name, via reflection, to a private factory method. For an EDD entity context,
 * the entity name and access type first resolve to a native object observer, and then to one
 * attribute observer on it. That attribute observer is wrapped in an Sdk-prefixed adapter and then
 * in an Edd-prefixed observer. DTM observers instead receive the raw context and argument array.
 * All paths share the SDK manager, the DTM bridge and the synchronization provider held by the
 * instance, and a null result anywhere makes the request fall back to the base manager.
 */
using System;
using System.Reflection;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;

using ZenbeFen.EddDataTypes;

using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using System.ComponentModel;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{

    /// <summary>
    /// The Sdk observers manager.
    /// </summary>
    public class SdkObserverManager : ObserverManagerBase
    {
        /// <summary>
        /// Source of every native object ID and object observer lookup; Dispose sets it to null,
        /// and after that each lookup logs and yields null.
        /// </summary>
        private SDKTYPELIBLib.ISDKManager _SdkManager;
        /// <summary>
        /// Supplies the GUI configuration used for default values and format settings, and is also
        /// passed into some adapters; Dispose does not clear it.
        /// </summary>
        private IDtmBridge _DtmBridge;
        /// <summary>
        /// May be null, because the two-argument constructor passes null; it is handed as-is to
        /// every adapter built here.
        /// </summary>
        private ISynchronizeInvoke _SynchronizeInvokeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SdkObserverManager"/> class.
        /// </summary>
        /// <param name="dtmBridge">The DtmBridge.</param>
        /// <param name="sdkManager">The reference to protection structure.</param>
        public SdkObserverManager(IDtmBridge dtmBridge, SDKTYPELIBLib.ISDKManager sdkManager)
            : this(dtmBridge, sdkManager, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SdkObserverManager"/> class.
        /// </summary>
        /// <param name="dtmBridge">The DtmBridge.</param>
        /// <param name="sdkManager">The reference to protection structure.</param>
        /// <param name="synchronizeInvokeProvider">The provider for synchronization with the main GUI event loop on a specific platform.</param>
        public SdkObserverManager(IDtmBridge dtmBridge, SDKTYPELIBLib.ISDKManager sdkManager, ISynchronizeInvoke synchronizeInvokeProvider)
        {
            // Both checks run before any field is assigned, so a null bridge or SDK manager fails
            // construction before the instance stores anything.
            DbC.RequireParameterNotNull(this, dtmBridge);
            DbC.RequireParameterNotNull(this, sdkManager);

            _DtmBridge = dtmBridge;
            _SdkManager = sdkManager;
            _SynchronizeInvokeProvider = synchronizeInvokeProvider;

            // The provider is kept in two places: in the base class, and privately so that the
            // factory methods below can pass it on to each adapter they construct.
            SynchronizingObject = synchronizeInvokeProvider;
        }

        /// <summary>
        /// Exposes the same provider to other classes in this assembly; after Dispose it returns
        /// null.
        /// </summary>
        internal ISynchronizeInvoke SynchronizeInvokeProvider
        {
            get
            {
                return _SynchronizeInvokeProvider;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by a component and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and
        /// unmanaged resources; <see langword="false"/> to release only unmanaged
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Clearing these references first means factories invoked later see a null provider
            // and a null SDK manager; GetNativeSdkObjectObserver then takes its logging branch and
            // returns null.
            _SynchronizeInvokeProvider = null;
            _SdkManager = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called to notify about CreateCustomObserverEvent event.
        /// </summary>
        /// <param name="e">The <see cref="CreateCustomObserverEventArgs"/> instance containing
        /// the event data.</param>
        protected override void OnCreateCustomObserver(CreateCustomObserverEventArgs e)
        {
            // A null result means no factory exists for this type, and the request goes straight
            // to the base handler below.
            MethodInfo createObserverMethod = GetCreateObserverMethod(e.ObserverType);
            if (createObserverMethod != null)
            {
                // The branch decides the factory's shape: entity contexts need a one-parameter
                // method taking SdkObjectObserver, and any other context needs a two-parameter
                // method taking (object, object[]). A mismatch makes MethodInfo.Invoke throw.
                if (e.Context is IEddEntity)
                {
                    // For entity contexts, Arguments must be an object[] whose first item is an
                    // EddAccessType; an empty array, or an item of another type, throws at this
                    // cast rather than falling back.
                    e.Observer = CreateObserver(createObserverMethod, (IEddEntity)e.Context, (EddAccessType)((object[])e.Arguments)[0]);
                }
                else
                {
                    // The argument array is passed through whole; each DTM factory reads only what
                    // it needs from it.
                    e.Observer = CreateObserver(createObserverMethod, e.Context, (object[])e.Arguments);
                }
            }
            // This covers both a missing factory and a factory that returned null, for example
            // because an SDK attribute was unavailable, so the base manager always gets a chance
            // to answer.
            if (e.Observer == null)
            {
                base.OnCreateCustomObserver(e);
            }
        }

        #region CreateSpecificObserverMembers

        #region EDD Observers

        private MethodInfo GetCreateObserverMethod(Type observerType)
        {
            // The name is "Create" plus the bare type name, so typeof(IEddLabelObserver) resolves
            // to CreateIEddLabelObserver. Only non-public instance methods declared on
            // SdkObserverManager are searched, so public methods and methods of derived types are
            // never found. If two matching overloads share one name, GetMethod throws
            // AmbiguousMatchException.
            MethodInfo result = typeof(SdkObserverManager).GetMethod(string.Format("Create{0}", observerType.Name), BindingFlags.NonPublic | BindingFlags.Instance);
            if (result == null)
            {
                // Logged at debug level only, because a missing factory is an expected case that
                // the base manager handles.
                Log.Debug(this, String.Format("Unable find 'Create{0}' method to create {0}.", observerType.Name));
            }
            return result;
        }

        /// <summary>
        /// Entity-based variant: the resulting SdkObjectObserver carries the entity itself, and
        /// factories such as the axis-reference and status ones inspect its Context.
        /// </summary>
        private SdkObjectObserver GetSdkObjectObserver(IEddEntity context, EddAccessType accessType)
        {
            // Only the entity's name is used for the native lookup; the entity object itself is
            // stored in the wrapper.
            SDKTYPELIBLib.ISDKObjectObserver sdkObjectObserver = GetNativeSdkObjectObserver(context.EntityName, accessType);
            if (sdkObjectObserver == null)
            {
                // Null propagates up through CreateObserver, so the request falls back to the base
                // manager.
                return null;
            }

            return new SdkObjectObserver(sdkObjectObserver, context, accessType);
        }

        /// <summary>
        /// Name-based variant, used by the DTM factories, which have a fixed variable name and no
        /// entity; the wrapper is built from the name alone.
        /// </summary>
        internal SdkObjectObserver GetSdkObjectObserver(string entityName, EddAccessType accessType)
        {
            SDKTYPELIBLib.ISDKObjectObserver sdkObjectObserver = GetNativeSdkObjectObserver(entityName, accessType);
            if (sdkObjectObserver == null)
            {
                return null;
            }

            return new SdkObjectObserver(sdkObjectObserver, entityName, accessType);
        }

        /// <summary>
        /// The lookup takes two steps, name to object ID and then object ID to object observer. A
        /// failure at either step is logged with the name and access type, and null is returned
        /// instead of throwing.
        /// </summary>
        private SDKTYPELIBLib.ISDKObjectObserver GetNativeSdkObjectObserver(string entityName, EddAccessType accessType)
        {
            SDKTYPELIBLib.ISDKObjectObserver sdkObjectObserver = null;

            // Only Online maps to the online data set; every other EddAccessType value is looked
            // up in the offline data set.
            SDKTYPELIBLib.enumSDKAccessType accessT = accessType == EddAccessType.Online ? SDKTYPELIBLib.enumSDKAccessType.sdkaccessOnlineDD : SDKTYPELIBLib.enumSDKAccessType.sdkaccessOfflineDD;
            // The field is read once, so that the null check and both SDK calls use the same
            // reference even if Dispose clears the field in the meantime.
            SDKTYPELIBLib.ISDKManager sdkManager = _SdkManager;
            if (sdkManager != null)
            {
                SDKTYPELIBLib.ISDKDDObjectID sdkObjectId = sdkManager.GetObjectID(accessT, entityName);
                // An unknown entity name ends the lookup here; GetObjectObserver is never called
                // with a null ID.
                if (sdkObjectId == null)
                {
                    Log.Debug(this, string.Format("Unable get ISDKDDObjectID instance by entity name: {0} ({1}).", entityName, accessType));
                }
                else
                {
                    sdkObjectObserver = sdkManager.GetObjectObserver(sdkObjectId);
                    if (sdkObjectObserver == null)
                    {
                        Log.Debug(this, string.Format("Unable get ISDKObjectObserver instance by entity name: {0} ({1}).", entityName, accessType));
                    }
                }
            }
            else
            {
                // Reached after Dispose; callers cannot tell this null apart from an entity that
                // was not found except through the log.
                Log.Debug(this, string.Format("Unable get ISDKDDObjectID for  {0} ({1}) as SDKManager is unavailable.", entityName, accessType));
            }
            return sdkObjectObserver;
        }

        /// <summary>
        /// Asks the wrapped object observer for one standard attribute. A null result is logged
        /// together with the entity name and access type, and null is returned so that each factory
        /// can skip construction.
        /// </summary>
        internal SDKTYPELIBLib.ISDKObserver GetSdkAttributeObserver(SdkObjectObserver objectObserver, SDKTYPELIBLib.enumSDKStdAttributeObserver attribute)
        {
            SDKTYPELIBLib.ISDKObserver sdkObserver = objectObserver.GetStdAttributeObserver(attribute);
            if (sdkObserver == null)
            {
                Log.Debug(this, string.Format("Unable get ISDKObserver instance for attribute {0} by entity name: {1} ({2}).", attribute, objectObserver.EntityName, objectObserver.AccessType));
            }

            return sdkObserver;
        }

        /// <summary>
        /// Any factory result that is not an IObserver becomes null through the as cast, just like
        /// a missing SDK object, so both cases fall back to the base manager.
        /// </summary>
        private IObserver CreateObserver(MethodInfo createObserverMethod, IEddEntity context, EddAccessType accessType)
        {
            IObserver observer = null;
            SdkObjectObserver sdkObjectObserver = GetSdkObjectObserver(context, accessType);
            if (sdkObjectObserver != null)
            {
                // The factory receives only the SdkObjectObserver, so it must read the entity and
                // the access type from that wrapper. An exception thrown by the factory arrives
                // wrapped in TargetInvocationException.
                observer = createObserverMethod.Invoke(this, new object[] { sdkObjectObserver }) as IObserver;
            }
            return observer;
        }

		/// <summary>
		/// CreateCustomObserverEvent event args handling.
		/// </summary>
		/// <param name="createObserverMethod">The reference to create observer method.</param>
		/// <param name="context">The context of 'observerType'.</param>
		/// <param name="args">The args of 'observerType' of DtmVar type.</param>
		/// <returns>The custom observer instance.</returns>
		private IObserver CreateObserver(MethodInfo createObserverMethod, object context, object[] args)
        {
            // No SDK lookup happens before the call, so each DTM factory resolves its own native
            // objects or, like the connection-state one, uses none at all.
            return createObserverMethod.Invoke(this, new object[] { context, args }) as IObserver;
        }

        #region CreateEddAxisRangeObserver



        /// <summary>
        /// A range needs both bounds: if either the max or the min attribute observer is missing,
        /// null is returned and neither numeric adapter is created.
        /// </summary>
        private IObserver CreateIEddAxisRangeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            SDKTYPELIBLib.ISDKObserver maxObserver = GetSdkAttributeObserver(sdkObjectObserver, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsMax);
            SDKTYPELIBLib.ISDKObserver minObserver = GetSdkAttributeObserver(sdkObjectObserver, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsMin);
            if ((maxObserver != null) && (minObserver != null))
            {
                // The min adapter is passed before the max adapter. Each numeric adapter records
                // its attribute and the entity's access type, and has a null default.
                eddObserver = new SdkAxisMinMaxObserver(this, new SdkNumericValueObserver(this, sdkObjectObserver.AccessType, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsMin, minObserver, null, _SynchronizeInvokeProvider), new SdkNumericValueObserver(this, sdkObjectObserver.AccessType, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsMax, maxObserver, null, _SynchronizeInvokeProvider));
                // The variable is reused so that only the outer Edd observer is returned; the Sdk
                // adapter stays reachable through it.
                eddObserver = new EddAxisRangeObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddAxisRefObserver


        private IObserver CreateIEddAxisRefObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;

            // Variables and other entities read the variable-reference attribute, while chart
            // entities read the command axis reference instead.
            SDKTYPELIBLib.enumSDKStdAttributeObserver axisRefAttribute = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarRef;
            // Reading Context.EntityType requires an entity context, so this factory suits only
            // observers built by the entity-based GetSdkObjectObserver overload.
            if (sdkObjectObserver.Context.EntityType == EddEntityType.EddChart)
            {
                axisRefAttribute = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCmdAxisRef;
            }
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, axisRefAttribute);

            if (baseObserver != null)
            {
                // A null EddEntityRef is given as the default for the reference value.
                EddEntityRef varRef = null;
                eddObserver = new SdkObserver(this, axisRefAttribute, baseObserver, varRef, _SynchronizeInvokeProvider);

                eddObserver = new EddAxisRefObserver(eddObserver);
            }

            return eddObserver;
        }

        #endregion

        #region CreateEddAxisScalingObserver

        private IObserver CreateIEddAxisScalingObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // Like most factories here, it reads one attribute, builds a plain SdkObserver with a
            // typed default, and wraps it in the matching Edd observer; Unknown is the default
            // scaling.
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOAxisScaling = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsAxisScaling;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOAxisScaling);

            if (baseObserver != null)
            {
                EddAxisScalingType defaultValue = EddAxisScalingType.Unknown;
                eddObserver = new SdkObserver(this, sdkOAxisScaling, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddAxisScalingObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddChartTypeObserver


        /// <summary>
        /// Chart type is read from the same variable-type attribute that
        /// CreateIEddVariableTypeObserver uses; the dedicated SdkChartTypeObserver interprets it.
        /// </summary>
        private IObserver CreateIEddChartTypeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcVarType = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarType;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcVarType);
            if (baseObserver != null)
            {
                EddChartType defaultValue = EddChartType.Unknown;
                eddObserver = new SdkChartTypeObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddChartTypeObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddCycleTimeObserver


        private IObserver CreateIEddCycleTimeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcCycletime = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsProcCycletime;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcCycletime);
            if (baseObserver != null)
            {
                // The default depends on the entity: for example, a context that implements
                // IEddChart gets 1000, while a variable gets 0.
                int defaultValue = sdkObjectObserver.Context is IEddChart ? 1000 : 0;
                eddObserver = new SdkObserver(this, sdkOProcCycletime, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddCycleTimeObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddDisplayFormatObserver


        /// <summary>
        /// Display format and edit format read different attributes, but both default to an empty
        /// string rather than null.
        /// </summary>
        private IObserver CreateIEddDisplayFormatObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarDispformat = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarDispformat;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarDispformat);
            if (baseObserver != null)
            {
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOVarDispformat, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddDisplayFormatObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddEditDisplayItemsObserver


        private IObserver CreateIEddEditDisplayItemsObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarDispitems = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarDispitems;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarDispitems);
            if (baseObserver != null)
            {
                // The default is an empty array, never null, so an observer whose value was not
                // yet read still yields zero items.
                IEddEditDisplayItem[] defaultValue = new IEddEditDisplayItem[0];
                eddObserver = new SdkObserver(this, sdkOVarDispitems, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddEditDisplayItemsObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddEditFormatObserver


        /// <summary>
        /// Reads the edit-format attribute; the default is an empty string.
        /// </summary>
        private IObserver CreateIEddEditFormatObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarEditformat = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarEditformat;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarEditformat);
            if (baseObserver != null)
            {
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOVarEditformat, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddEditFormatObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddEmphasisObserver


        private IObserver CreateIEddEmphasisObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOEmphasisEmphasis = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsEmphasisEmphasis;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOEmphasisEmphasis);
            if (baseObserver != null)
            {
                // Emphasis defaults to false.
                bool defaultValue = false;
                eddObserver = new SdkObserver(this, sdkOEmphasisEmphasis, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddEmphasisObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddEnumItemsObserver


        private IObserver CreateIEddEnumItemsObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarEnumitems = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarEnumitems;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarEnumitems);
            if (baseObserver != null)
            {
                // The default enum item list is empty.
                IEddEnumItem[] defaultValue = new IEddEnumItem[0];
                eddObserver = new SdkObserver(this, sdkOVarEnumitems, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddEnumItemsObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddGridOrientationObserver


        private IObserver CreateIEddGridOrientationObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOGridOrientation = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsGridOrientation;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOGridOrientation);

            if (baseObserver != null)
            {
                // Orientation defaults to Unknown.
                EddGridOrientation defaultValue = EddGridOrientation.Unknown;
                eddObserver = new SdkObserver(this, sdkOGridOrientation, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddGridOrientationObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddGridVectorsObserver

        private IObserver CreateIEddGridVectorsObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOGridGridCtrl = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsGridGridCtrl;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOGridGridCtrl);

            if (baseObserver != null)
            {
                IEddVector[] defaultValue = new IEddVector[0];
                // Unlike the plain SdkObserver, this adapter also receives the entity context and
                // the DTM bridge.
                eddObserver = new SdkGridVectorsObserver(sdkObjectObserver.Context, this, baseObserver, defaultValue, _SynchronizeInvokeProvider, _DtmBridge);
                eddObserver = new EddGridVectorsObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddHandlingObserver


        private IObserver CreateIEddHandlingObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarHandlingflag = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarHandlingflag;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarHandlingflag);
            if (baseObserver != null)
            {
                // The default combines both flags, so Read | Write is the default handling value.
                EddHandlingFlags defaultValue = EddHandlingFlags.Read | EddHandlingFlags.Write;
                eddObserver = new SdkObserver(this, sdkOVarHandlingflag, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddHandlingObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddHelpObserver


        private IObserver CreateIEddHelpObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // The help text defaults to an empty string.
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOCommonHelp = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonHelp;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOCommonHelp);
            if (baseObserver != null)
            {
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOCommonHelp, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddHelpObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddImageLinkObserver


        private IObserver CreateIEddImageLinkObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOImageRef = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsImageRef;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOImageRef);
            if (baseObserver != null)
            {
                // A null entity reference is the default image link.
                EddEntityRef imageRef = null;
                eddObserver = new SdkObserver(this, sdkOImageRef, baseObserver, imageRef, _SynchronizeInvokeProvider);
                eddObserver = new EddImageLinkObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddImagePathObserver


        private IObserver CreateIEddImagePathObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOImageData = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsImageData;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOImageData);
            if (baseObserver != null)
            {
                // Unlike the other string defaults in this class, the default image path is null,
                // not an empty string.
                string defaultValue = null;
                // SdkImageDataObserver is built from the image-data attribute, the same attribute
                // that CreateIEddWaveFormDataObserver reads.
                eddObserver = new SdkImageDataObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddImagePathObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddLabelObserver


        private IObserver CreateIEddLabelObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOCommonLabel = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonLabel;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOCommonLabel);
            if (baseObserver != null)
            {
                // The label defaults to an empty string.
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOCommonLabel, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddLabelObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddLengthObserver


        private IObserver CreateIEddLengthObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarLength = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarLength;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarLength);

            if (baseObserver != null)
            {
                // The default length is 600000.
                int defaultValue = 600000;
                eddObserver = new SdkObserver(this, sdkOVarLength, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddLengthObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddLineColorObserver


        private IObserver CreateIEddLineColorObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOGraphLinecolor = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsGraphLinecolor;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOGraphLinecolor);
            if (baseObserver != null)
            {
                // Color.Empty is the default line color.
                System.Drawing.Color defaultValue = System.Drawing.Color.Empty;
                eddObserver = new SdkObserver(this, sdkOGraphLinecolor, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddLineColorObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddLineTypeObserver


        private IObserver CreateIEddLineTypeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOGraphLinetype = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsGraphLinetype;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOGraphLinetype);
            if (baseObserver != null)
            {
                // The fully qualified name selects the EddLineType of the Data.EddDataTypes
                // namespace; Default is the default value.
                ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.EddLineType defaultValue = ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.EddLineType.Default;
                eddObserver = new SdkObserver(this, sdkOGraphLinetype, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddLineTypeObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddMembersObserver


        private IObserver CreateIEddMembersObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcCollMembers = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsProcCollMembers;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcCollMembers);
            if (baseObserver != null)
            {
                // Collection members default to an empty array.
                IEddMember[] defaultValue = new IEddMember[0];
                eddObserver = new SdkObserver(this, sdkOProcCollMembers, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddMembersObserver(eddObserver);
            }
            return eddObserver;
        }

        #endregion

        #region CreateEddMenuItemsObserver


        private IObserver CreateIEddMenuItemsObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcMenuItems = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsProcMenuitems;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcMenuItems);
            if (baseObserver != null)
            {
                IEddMenuItem[] defaultValue = new IEddMenuItem[0];
                // This adapter also takes the entity's access type, which the plain SdkObserver
                // constructor here does not take.
                eddObserver = new SdkMenuItemsObserver(this, sdkObjectObserver.AccessType, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddMenuItemsObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddRangesObserver


        private IObserver CreateIEddRangesObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarRanges = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarRanges;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarRanges);
            if (baseObserver != null)
            {
                // Range intervals default to an empty array.
                IEddRangeInterval[] defaultValue = new IEddRangeInterval[0];
                eddObserver = new SdkObserver(this, sdkOVarRanges, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddRangesObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddSizeObserver


        /// <summary>
        /// A size needs two attributes: when either Size1 or Size2 is missing, null is returned.
        /// </summary>
        private IObserver CreateIEddSizeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            SDKTYPELIBLib.ISDKObserver baseObserver1 = GetSdkAttributeObserver(sdkObjectObserver, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonSize1);
            SDKTYPELIBLib.ISDKObserver baseObserver2 = GetSdkAttributeObserver(sdkObjectObserver, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonSize2);

            if ((baseObserver1 != null) && (baseObserver2 != null))
            {
                // Both size adapters share the same default unit, Char, and Size1 is passed to
                // SdkSizeObserver before Size2.
                EddSizeType defaultValue = EddSizeType.Char;
                SdkObserver sdkSizeObserver1 = new SdkObserver(this, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonSize1, baseObserver1, defaultValue, _SynchronizeInvokeProvider);
                SdkObserver sdkSizeObserver2 = new SdkObserver(this, SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonSize2, baseObserver2, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new SdkSizeObserver(this, sdkSizeObserver1, sdkSizeObserver2);
                eddObserver = new EddSizeObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddStatusObserver


        private IObserver CreateIEddStatusObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // Only variable entities are served. Any other context logs a warning and returns
            // null, which sends the request to the base manager.
            if (sdkObjectObserver.Context is IEddVariable)
            {
                const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarState = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarState;
                SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarState);
                if (baseObserver != null)
                {
                    // ValidModified is the status default.
                    EddEntityStatus defaultValue = EddEntityStatus.ValidModified;
                    eddObserver = new SdkObserver(this, sdkOVarState, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                    eddObserver = new EddStatusObserver(eddObserver);
                }
            }
            else
            {
                Log.Warn(this, "The Status observer is only supported for IEddVariable entities.");
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddStyleObserver


        private IObserver CreateIEddStyleObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOCommonStyle = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsCommonStyle;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOCommonStyle);
            if (baseObserver != null)
            {
                // The style defaults to an empty string.
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOCommonStyle, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddStyleObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddUnitObserver


        private IObserver CreateIEddUnitObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarUnit = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarUnit;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarUnit);
            if (baseObserver != null)
            {
                // The unit defaults to an empty string.
                string defaultValue = string.Empty;
                eddObserver = new SdkObserver(this, sdkOVarUnit, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddUnitObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddValidityObserver


        private IObserver CreateIEddValidityObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOItemValid = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsItemValid;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOItemValid);
            if (baseObserver != null)
            {
                // Validity defaults to true.
                bool defaultValue = true;
                eddObserver = new SdkObserver(this, sdkOItemValid, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddValidityObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddVariableTypeObserver


        private IObserver CreateIEddVariableTypeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcVarType = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarType;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcVarType);
            if (baseObserver != null)
            {
                // The ranges observer for the same entity and access type is requested first; if
                // GetObserver returns something that is not an IEddRangesObserver, the as cast
                // passes null as ranges.
                IEddRangesObserver ranges = GetObserver(typeof(IEddRangesObserver), sdkObjectObserver.Context, sdkObjectObserver.AccessType) as IEddRangesObserver;
                EddVariableType defaultValue = ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.EddVariableType.Unknown;
                // Three configuration flags each pick one of two format options; for example,
                // UseUtcTimeForDevice set to true selects Utc, otherwise Local.
                // CreateIEddVariableValueObserver builds the same settings separately, so both
                // must change together.
                eddObserver = new SdkVariableTypeObserver(this, baseObserver, defaultValue, ranges, _SynchronizeInvokeProvider, new EddVariableValueFormatSettings(_DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseUtcTimeForDevice ? EddVariableValueFormatSettings.EddDateTimeKind.Utc : EddVariableValueFormatSettings.EddDateTimeKind.Local,
                    _DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseCurrentCenturyForDevice ? EddVariableValueFormatSettings.EddCenturyFormat.CurrentCentury : EddVariableValueFormatSettings.EddCenturyFormat.IEC61158,
                    _DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseIEC64BitTimeValue ? EddVariableValueFormatSettings.EddTimeValueDateFormat.IEC_61158_6_1_May_2001 : EddVariableValueFormatSettings.EddTimeValueDateFormat.IEC_61158_6_1_2006_06_01));
                eddObserver = new EddVariableTypeObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddVariableValueObserver

        private IObserver CreateIEddVariableValueObserver(SdkObjectObserver sdkObjectObserver)
        {
            // Context is checked here, before any SDK call, because both the method-parameter test
            // and the type-observer request depend on it.
            DbC.Require(this, sdkObjectObserver.Context != null, "The 'sdkObjectObserver' argument has uninitialized Context.");

            IObserver eddObserver = null;
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarValue = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarValue;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarValue);
            if (baseObserver != null)
            {
                IEddVariableTypeObserver variableType = null;
                // Method parameter contexts never request a type observer, so for them
                // variableType stays null.
                if (!(sdkObjectObserver.Context is SdkEddMethodModule.EddMethodParameter))
                {
                    // The type observer for the same entity and access type is requested first; if
                    // the result is not an IEddVariableTypeObserver, the as cast leaves it null.
                    variableType = GetObserver(typeof(IEddVariableTypeObserver), sdkObjectObserver.Context, sdkObjectObserver.AccessType) as IEddVariableTypeObserver;
                }
                // EddVariableValue.Empty is the default value.
                IEddVariableValue defaultValue = EddVariableValue.Empty;
                // The padding setting comes from the same presentation settings as the three date
                // and time options, which are chosen exactly as in CreateIEddVariableTypeObserver.
                eddObserver = new SdkVariableValueObserver(this, baseObserver, defaultValue, variableType, _DtmBridge.GuiConfiguration.ParameterPresentationSettings.PaddedEddDataTypes, _SynchronizeInvokeProvider, new EddVariableValueFormatSettings(_DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseUtcTimeForDevice ? EddVariableValueFormatSettings.EddDateTimeKind.Utc : EddVariableValueFormatSettings.EddDateTimeKind.Local, 
                    _DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseCurrentCenturyForDevice ? EddVariableValueFormatSettings.EddCenturyFormat.CurrentCentury : EddVariableValueFormatSettings.EddCenturyFormat.IEC61158,
                    _DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseIEC64BitTimeValue ? EddVariableValueFormatSettings.EddTimeValueDateFormat.IEC_61158_6_1_May_2001 : EddVariableValueFormatSettings.EddTimeValueDateFormat.IEC_61158_6_1_2006_06_01));
                eddObserver = new EddVariableValueObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddWaveFormDataObserver


        private IObserver CreateIEddWaveFormDataObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // Despite the constant's name, the value is sdkobsImageData, so the waveform data
            // adapter observes the same attribute as the image path.
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOGraphPts = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsImageData;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOGraphPts);
            if (baseObserver != null)
            {
                IEddWaveFormPoint[] defaultValue = new IEddWaveFormPoint[0];
                // The adapter receives the DTM bridge, and the default is an empty point array.
                eddObserver = new SdkWaveFormDataObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider, _DtmBridge);
                eddObserver = new EddWaveFormDataObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion


        #region CreateEddWaveFormKeyPointsObserver


        private IObserver CreateIEddWaveFormKeyPointsObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // Key points come from the graph key-points attribute and default to an empty point
            // array.
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOKeyPoints = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsGraphKeypoints;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOKeyPoints);

            if (baseObserver != null)
            {
                IEddWaveFormPoint[] defaultValue = new IEddWaveFormPoint[0];
                eddObserver = new SdkWaveFormKeyPointsObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider, _DtmBridge);
                eddObserver = new EddWaveFormKeyPointsObserver(eddObserver);
            }
            return eddObserver;
        }


        #endregion

        #region CreateEddWaveFormTypeObserver

        private IObserver CreateIEddWaveFormTypeObserver(SdkObjectObserver sdkObjectObserver)
        {
            IObserver eddObserver = null;
            // Waveform type is read from the variable-type attribute and interpreted by
            // SdkWaveFormTypeObserver; Unknown is the default.
            const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOProcVarType = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarType;
            SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOProcVarType);

            if (baseObserver != null)
            {
                EddWaveFormType defaultValue = EddWaveFormType.Unknown;
                eddObserver = new SdkWaveFormTypeObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                eddObserver = new EddWaveFormTypeObserver(eddObserver);
            }
            return eddObserver;

        }

        #endregion

        #endregion

        #region DTM Observers

		/// <summary>
		/// Gets the EddAccessType defined as argument item of arguments array (DtmVar) or from DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess property.
		/// </summary>
		/// <param name="context">The context of IDtmVar type, which will be expected as arguments item with EddAccessType type or verified as instance of IDtmBridge type.</param>
		/// <param name="args">The args of 'observerType' of IDtmVar type.</param>
		/// <returns>The EddAccessType (DtmVar or DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess property).</returns>
		private EddAccessType GetObserverAccessType(object context, object[] args)
        {
            // Offline is returned whenever no rule below applies, including when args is empty,
            // even for a bridge context.
            EddAccessType result = EddAccessType.Offline;
            if (args.Length > 0)
            {
                // An explicit access type in the first argument wins over the bridge setting; for
                // example, args = { EddAccessType.Online } yields Online for any context.
                if (args[0] is EddAccessType)
                {
                    result = (EddAccessType)args[0];
                }
                else if (context is IDtmBridge)
                {
                    // This is reached only when args is non-empty and its first item is not an
                    // EddAccessType; for example, args = { "x" } with a bridge context yields the
                    // bridge's RootMenuAccess.
                    result = ((IDtmBridge)context).GuiConfiguration.DtmSettings.RootMenuAccess;
                }
            }
            return result;
        }

        #region CreateIDtmUserInfoObserver

		/// <summary>
		/// CreateCustomObserverEvent event args handling.
		/// </summary>
		/// <param name="context">The context of 'dtmUserInfoObserver'.</param>
		/// <param name="args">The args of 'dtmUserInfoObserver' of IDtm type.</param>
		private IObserver CreateIDtmUserInfoObserver(object context, object[] args)
        {
            // Context and args are ignored here: the user role variable is always looked up by its
            // fixed name in the online data set.
            IObserver dtmUserInfoObserver = null;

            const EddAccessType eddOnline = EddAccessType.Online;
            // Uses the name-based lookup, so the resulting wrapper carries no entity.
            SdkObjectObserver sdkObjectObserver = GetSdkObjectObserver(SdkDtmUserInfoObserver.UserRoleVariableName, eddOnline);
            if (sdkObjectObserver != null)
            {
                const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarValue = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarValue;
                SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarValue);
                if (baseObserver != null)
                {
                    // DtmUserInfo.Empty is the default; a missing variable or value attribute
                    // returns null, and the base manager handles the request.
                    IDtmUserInfo defaultValue = DtmUserInfo.Empty;
                    dtmUserInfoObserver = new SdkDtmUserInfoObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                    dtmUserInfoObserver = new DtmUserInfoObserver(dtmUserInfoObserver);
                }
            }

            return dtmUserInfoObserver;
        }

        #endregion

        #region CreateIDtmDataSourceInfoObserver

		/// <summary>
		/// CreateCustomObserverEvent event args handling.
		/// </summary>
		/// <param name="context">The context of 'dtmDataSourceInfoObserver'.</param>
		/// <param name="args">The args of 'dtmDataSourceInfoObserver'.</param>
		private IObserver CreateIDtmDataSourceInfoObserver(object context, object[] args)
        {
            // Like the user-info factory, it ignores context and args and reads the value of a
            // fixed, name-based variable in the online data set.
            IObserver dtmDataSourceInfoObserver = null;

            EddAccessType accessType = EddAccessType.Online;
			SdkObjectObserver sdkObjectObserver = GetSdkObjectObserver(SdkDtmDataSourceInfoObserver.DatasetLockStateVariableName, accessType);
            if (sdkObjectObserver != null)
            {
                const SDKTYPELIBLib.enumSDKStdAttributeObserver sdkOVarValue = SDKTYPELIBLib.enumSDKStdAttributeObserver.sdkobsVarValue;
                SDKTYPELIBLib.ISDKObserver baseObserver = GetSdkAttributeObserver(sdkObjectObserver, sdkOVarValue);
                if (baseObserver != null)
                {
                    // The default source follows the bridge's root menu access: Offline gives
                    // Database, and any other value gives LiveDevice, in each case with ReadWrite
                    // state.
                    DtmDataSourceType dataSourceType = (_DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess == EddAccessType.Offline ? DtmDataSourceType.Database : DtmDataSourceType.LiveDevice);
                    IDtmDataSourceInfo defaultValue = new DtmDataSourceInfo(dataSourceType, DtmDataSourceState.ReadWrite);
                    dtmDataSourceInfoObserver = new SdkDtmDataSourceInfoObserver(this, baseObserver, defaultValue, _SynchronizeInvokeProvider);
                    dtmDataSourceInfoObserver = new DtmDataSourceInfoObserver(dtmDataSourceInfoObserver);
                }
            }

            return dtmDataSourceInfoObserver;
        }

        #endregion

        #region CreateIDtmConnectionStateObserver

		/// <summary>
		/// CreateCustomObserverEvent event args handling.
		/// </summary>
		/// <param name="context">The context of 'dtmConnectionStateObserver'.</param>
		/// <param name="args">The args of 'dtmConnectionStateObserver'.</param>
		private IObserver CreateIDtmConnectionStateObserver(object context, object[] args)
        {
            // The context must be the SDK bridge itself, because the adapter is built from it
            // directly with no native object lookup.
            DbC.Require(this, context is SdkDtmBridgeBase, "The 'context' argument must be initialized with the SdkDtmBridgeBase instance.");

            IObserver connectionManagerObserver = new SdkDtmConnectionStateObserver(this, (SdkDtmBridgeBase)context);
            // No SDK attribute is needed, so once the precondition holds, this factory returns a
            // non-null observer and never defers to the base manager.
            return new DtmConnectionStateObserver(connectionManagerObserver);
        }

        #endregion

        #endregion

        #endregion
    }
}
