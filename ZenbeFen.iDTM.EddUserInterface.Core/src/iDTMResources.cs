using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Localization;


namespace ZenbeFen.iDTM.EddUserInterface.Core
{
    /// <summary>
    /// 	Logical grouping of all "iDTM" resources, such as localized strings
    /// 	and images, where the actual physical resource can be stored in an
    /// 	alternate assembly and yet retain the code reference to the logical
    /// 	resource object that contains the resource.
    /// </summary>
    public class iDTMResources
    {
        #region Constants and Readonlys

        /// <summary>
        /// 	This only exists to keep documentation folks from complaining
        /// 	about the lack of documentation on every single embedded field
        /// 	value.
        /// </summary>
        /// <remarks>
        /// 	The localized image containing the logo for
        /// 	<c>ZenbeFen.iDTM.EddUserInterface.Core</c>.
        /// </remarks>
        /// <seealso cref="iDTMResources"/>
        public static readonly LocalizedImage
            iDTMLogo = new LocalizedImage(
                "ZenbeFen.iDTM.EddUserInterface.Core.Images",
                "iDTMLogo", "257af7ea-7703-4224-a43e-d5d91d6c9acf",
                "The iDTM Logo image." );

        #endregion
    }
}
