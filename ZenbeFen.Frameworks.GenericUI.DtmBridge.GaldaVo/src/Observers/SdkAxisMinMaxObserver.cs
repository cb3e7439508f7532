using System;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// Represents the Axis Min-Max <see cref="SdkNumericValueObserver"/> class.
	/// </summary>
	public class SdkAxisMinMaxObserver : ObserverBase
	{
		/// <summary>
		/// Both child observers are owned by this instance and disposed with it.
		/// </summary>
		private SdkNumericValueObserver _MinValueObserver;
		private SdkNumericValueObserver _MaxValueObserver;


		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkAxisMinMaxObserver"/> class.
		/// </summary>
		/// <param name="manager">The observer mamager.</param>
		/// <param name="minValueObserver">The <see cref="SdkNumericValueObserver"/> instance for min value.</param>
		/// <param name="maxValueObserver">The <see cref="SdkNumericValueObserver"/> instance for max value.</param>
		public SdkAxisMinMaxObserver(ObserverManagerBase manager, SdkNumericValueObserver minValueObserver, SdkNumericValueObserver maxValueObserver)
			: base(manager, EddRangeInterval.Empty)
		{
			DbC.RequireParameterNotNull(this, minValueObserver);
			DbC.RequireParameterNotNull(this, maxValueObserver);

			_MinValueObserver = minValueObserver;
			_MaxValueObserver = maxValueObserver;
			// Handlers are attached before enabling so the first values reported by the children
			// update the range.
			_MinValueObserver.ValueChanged += OnMinValueChanged;
			_MaxValueObserver.ValueChanged += OnMaxValueChanged;
			_MinValueObserver.Enabled = true;
			_MaxValueObserver.Enabled = true;
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources. 
		/// </summary>
		/// <param name="disposing"><e>true</e> to release both managed and unmanaged resources; <e>false</e> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(_MinValueObserver != null)
				{
					// Unsubscribing before disposing stops late events from reaching this
					// instance.
					_MinValueObserver.ValueChanged -= OnMinValueChanged;
					_MinValueObserver.Dispose();
					_MinValueObserver = null;
				}
				if(_MaxValueObserver != null)
				{
					_MaxValueObserver.ValueChanged -= OnMaxValueChanged;
					_MaxValueObserver.Dispose();
					_MaxValueObserver = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Event handling
		/// <summary>
		/// Occurs a min value changes.
		/// </summary>
		private void OnMinValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Only the min side is replaced; the current max is kept, e.g. range [0,100] with
				// new min 10 gives [10,100].
				EddRangeInterval currentValue = (EddRangeInterval)base.Value;
				EddRangeInterval newValue = new EddRangeInterval(_MinValueObserver.Value, currentValue.Max);
				// Unchanged ranges are not set again, so listeners are not notified without a real
				// change.
				if(!currentValue.Equals(newValue))
				{
					base.SetValueInternal(newValue);
				}
			}
			catch(Exception ex)
			{
				Log.Error(this, "Failed to parse min value.", ex);
			}
		}

		/// <summary>
		/// Occurs a max value changes.
		/// </summary>
		private void OnMaxValueChanged(object sender, EventArgs e)
		{
			try
			{
				EddRangeInterval currentValue = (EddRangeInterval)base.Value;
				// Only the max side is replaced, the current min is kept, e.g. [10,100] with new
				// max 50 gives [10,50].
				EddRangeInterval newValue = new EddRangeInterval(currentValue.Min, _MaxValueObserver.Value);
				if(!currentValue.Equals(newValue))
				{
					base.SetValueInternal(newValue);
				}
			}
			catch(Exception ex)
			{
				Log.Error(this, "Failed to parse max value.", ex);
			}
		}
		#endregion
	}
}
