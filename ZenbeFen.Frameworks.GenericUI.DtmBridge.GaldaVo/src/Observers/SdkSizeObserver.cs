using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// Implementation of <see cref="ObserverBase"/> for <see cref="EddSize"/>.
	/// </summary>
	public class SdkSizeObserver : ObserverBase
	{
		/// <summary>
		/// Width and height are kept in separate observers; this observer only combines them into
		/// one EddSize and holds no size of its own apart from Value.
		/// </summary>
		private SdkObserver _WidthObserver = null;
		private SdkObserver _HeightObserver = null;

		/// <include file="IManagedObserver.cs.xml" path='managedObserverDoc/managedObserverMembers/constructorDeclaration/constructor[@name="constructor_1"]/*' />
		public SdkSizeObserver(ObserverManagerBase manager, SdkObserver widthObserver, SdkObserver heightObserver)
			: base(manager, EddSize.Default)
		{
			// Both observers are required, because the handlers below read them without null
			// checks.
			DbC.RequireParameterNotNull(this, widthObserver);
			DbC.RequireParameterNotNull(this, heightObserver);

			_WidthObserver = widthObserver;
			_HeightObserver = heightObserver;

			// add event handler to be notified when a property was changed
			_WidthObserver.ValueChanged += new EventHandler(OnWidthChanged);
			_HeightObserver.ValueChanged += new EventHandler(OnHeightChanged);

			// Enabling happens after the handlers are attached, so that a change raised on
			// enabling reaches OnWidthChanged or OnHeightChanged.
			_WidthObserver.Enabled = true;
			_HeightObserver.Enabled = true;
		}

		#region ManagedObserverBase

		/// <summary>
		/// <copydoc cref="ManagedObserverBase.Dispose(bool)"/>
		/// </summary>
		/// <param name="disposing">&lt;true&gt; to release managed and unmanaged resources; &lt;false&gt; to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// This observer owns the width and height observers and disposes them, so they must
			// not be shared with another owner.
			if (disposing)
			{
				if (_WidthObserver != null)
				{
					// A new delegate over the same method removes the handler, because delegates
					// compare equal by target and method.
					_WidthObserver.ValueChanged -= new EventHandler(OnWidthChanged);
					_WidthObserver.Dispose();
					_WidthObserver = null;
				}
				if (_HeightObserver != null)
				{
					_HeightObserver.ValueChanged -= new EventHandler(OnHeightChanged);
					_HeightObserver.Dispose();
					_HeightObserver = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region EventHandler

		/// <summary>
		/// Called by <see cref="_WidthObserver"/> when the width value changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref="EventArgs"/>Empty because &lt;ValueChanged&gt; does not have arguments.</param>
		private void OnWidthChanged(object sender, EventArgs e)
		{
			try
			{
				// Only the width is replaced and the current height is kept, so a height change
				// that arrives in between is not lost.
				EddSize oldSize = (EddSize) Value;
				EddSize newSize = new EddSize((EddSizeType) _WidthObserver.Value, oldSize.Height);

				// SetValueInternal is skipped when the size is unchanged, so an unchanged width
				// raises no ValueChanged.
				if (oldSize.Equals(newSize) == false)
				{
					SetValueInternal(newSize);
				}
			}
			catch (Exception ex)
			{
				// A failed cast is logged and swallowed, leaving the previous size in place.
				Log.Error(this, "Failed to parse width value.", ex);
			}
		}

		/// <summary>
		/// Called by <see cref="_HeightObserver"/> when the height value changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref="EventArgs"/>Empty because &lt;ValueChanged&gt; does not have arguments.</param>
		private void OnHeightChanged(object sender, EventArgs e)
		{
			try
			{
				EddSize oldSize = (EddSize) Value;
				// This mirrors the width handler: only the height is replaced and the current
				// width is kept.
				EddSize newSize = new EddSize(oldSize.Width, (EddSizeType) _HeightObserver.Value);

				if (oldSize.Equals(newSize) == false)
				{
					SetValueInternal(newSize);
				}
			}
			catch (Exception ex)
			{
				Log.Error(this, "Failed to parse height value.", ex);
			}
		}

		#endregion
	}
}
