using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>A grid entity of a menu (its vectors are observed through IEddGridVectorsObserver).</summary>
    public abstract class EddGridBase : EddMenuItemEntity
    {
        protected EddGridBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
        }
    }
}
