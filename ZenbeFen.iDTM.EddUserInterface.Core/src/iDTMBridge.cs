using System.Reflection;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;


namespace ZenbeFen.iDTM.EddUserInterface.Core
{
    /// <summary>
    /// 	Boilerplate <see cref="SdkDtmBridge"/> implementation for the iDTM
    /// 	user interface.
    /// </summary>
    /// <remarks>
    /// 	The iDTM bridge is the pivotal component in connecting the functionality
    /// 	offered by the backing DTM services to a user interactive GUI driver
    /// 	along with client software.
    /// </remarks>
    public abstract class iDTMBridgeBase : SdkDtmBridge
    {
        #region Constructors

        /// <summary>
        /// 	Constructor
        /// </summary>
        /// <param name="dtmUserInterface">
        /// 	The user interface object which is the parent of this bridge object.
        /// </param>
        protected iDTMBridgeBase( iDTMUserInterfaceBase dtmUserInterface )
            : base( dtmUserInterface )
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// 	Finishes the initialization of the instance.
        /// </summary>
        protected override void Initialize()
        {
            // The base bridge must finish its own initialization before resources can be
            // registered on it, so this call stays first.
            base.Initialize();
            // Register our "iDTM" resource file so we can load our images.
            Assembly assembly = typeof ( iDTMResources ).Assembly;
            // The resource name is built from the namespace of iDTMResources, so moving that class
            // to another namespace changes the name looked up in the assembly.
            string nameSpace = typeof ( iDTMResources ).Namespace;
            // This registration has to happen here, before the Initialized event reaches the user
            // interface, because the left logo is loaded through the resource manager once the
            // interface fills its identification area.
            this.RegisterResourceFile( assembly.GetName(),
                nameSpace + ".ZenbeFen.iDTM.EddUserInterface.Core.Images.resources" );
        }

        #endregion
    }


    /// <summary>
    /// 	A concrete implementation of an <see cref="iDTMBridgeBase"/> object
    /// 	for use by iDTM user interfaces.
    /// </summary>
    public sealed class iDTMBridge : iDTMBridgeBase
    {
        #region Constructors

        /// <summary>
        /// 	Constructor
        /// </summary>
        /// <param name="dtmUserInterface">
        /// 	The user interface object which is the parent of this bridge
        /// 	object.
        /// </param>
        public iDTMBridge( iDTMUserInterfaceBase dtmUserInterface )
            : base( dtmUserInterface )
        {
        }

        #endregion
    }
}
