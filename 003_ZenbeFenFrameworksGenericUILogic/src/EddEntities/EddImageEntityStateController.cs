using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    /// <summary>
    /// Adds a display-area switch that can hide the image no matter what the base rules decide.
    /// </summary>
    public class EddImageEntityStateController : EddEntityStateController
    {
        #region Constructor and Destructor

        private Boolean _DisplayAreaImagesVisible;

        public EddImageEntityStateController(IEddEntity entity)
          : base(entity)
        {
            // This runs after the base constructor has already computed visibility, which works
            // because the field must read true at that point.
            _DisplayAreaImagesVisible = true;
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
            // When the switch is off the result is false, and the base rules are not evaluated at
            // all.
            Boolean _Visibility = (_DisplayAreaImagesVisible ? base.CalculateVisibility() : false);
            return _Visibility;
        }

        #endregion Implementation
    }
}
