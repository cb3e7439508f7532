/*
 * Visibility controller for image entities that adds one condition: while DisplayAreaImagesVisible
 * is false the entity is invisible, whatever the base rules say.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    public class EddImageEntityStateController : EddEntityStateController
    {
        #region Constructor and Destructor

        // Set before the base constructor computes the visibility through CalculateVisibility.
        private Boolean _DisplayAreaImagesVisible = true;

        public EddImageEntityStateController(IEddEntity entity)
          : base(entity)
        {
        }
		
        #endregion Constructor and Destructor

        #region Properties

        public Boolean DisplayAreaImagesVisible
        {
            set
            {
                _DisplayAreaImagesVisible = value;
                SetEntityVisibility();
            }
        }

        #endregion Properties

        #region Implementation
		
        protected override Boolean CalculateVisibility()
        {
            // With the flag false the base rules are not evaluated at all; with it true the result
            // is exactly the base result.
            Boolean _Visibility = (_DisplayAreaImagesVisible ? base.CalculateVisibility() : false);
            return _Visibility;
        }

        #endregion Implementation
    }
}
