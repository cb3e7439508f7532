using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>A grid entity of a menu (its vectors are observed through IEddGridVectorsObserver).</summary>
    public abstract class EddGridBase : EddEntity
    {
        protected EddGridBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef.EntityName, entityRef.EntityType, parent)
        {
            _MenuQualifiers = menuQualifiers;
        }

        public EddMenuItemQualifiers MenuQualifiers { get { return _MenuQualifiers; } }

        private readonly EddMenuItemQualifiers _MenuQualifiers;
    }
}
