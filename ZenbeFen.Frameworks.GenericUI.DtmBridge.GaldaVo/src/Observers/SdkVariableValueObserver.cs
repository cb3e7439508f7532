using System;
using System.Collections.Specialized;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using Data = ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.EddDataTypes;

using SDKTYPELIBLib;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// Implementation of <see cref="SdkObserver"/> for <see cref="EddVariableValueBase"/> attributes.
	/// </summary>
	public class SdkVariableValueObserver : SdkObserver
	{
		/// <summary>
		/// This is optional; without it the value type never changes after construction and
		/// trimming stays off.
		/// </summary>
		private IEddVariableTypeObserver _VariableTypeObserver = null;
		private EddVariableValueFormatSettings _FormatSettings = null;
		/// <summary>
		/// These native type names, such as strings padded to a fixed length, mark values whose
		/// trailing whitespace is trimmed.
		/// </summary>
		private StringCollection _PaddedEddDataTypes = null;
		private bool _TrimValue = false;

		/// <summary>
		/// Constructor without variable type observer.
		/// </summary>
		/// <param name="manager">&lt;ManagedObserverBase&gt; key that allows the observer to change the value.</param>
		/// <param name="sdkValueObserver">&lt;ISDKObserver&gt; object for the referenced value DTM attribute.</param>
		/// <param name="initialValue">The initial value (in some cases it is possible to get a NULL value).</param>
		/// <param name="synchronizeInvokeProvider">&lt;ISynchronizeInvoke&gt; object for synchronize invocations.</param>
		/// <param name="formatSettings">&lt;EddVariableValueFormatSettings&gt; contains how the native value is formated for GUI.</param>
		internal SdkVariableValueObserver(ObserverManagerBase manager, ISDKObserver sdkValueObserver, IEddVariableValue initialValue, ISynchronizeInvoke synchronizeInvokeProvider, EddVariableValueFormatSettings formatSettings)
			: this(manager, sdkValueObserver, initialValue, null, null, synchronizeInvokeProvider, formatSettings)
		{}

		/// <include file="IManagedObserver.cs.xml" path='managedObserverDoc/managedObserverMembers/constructorDeclaration/constructor[@name="constructor_1"]/*' />
		internal SdkVariableValueObserver(ObserverManagerBase manager, ISDKObserver sdkValueObserver, 
			IEddVariableValue initialValue, IEddVariableTypeObserver variableTypeObserver, StringCollection paddedEddDataTypes, ISynchronizeInvoke synchronizeInvokeProvider, EddVariableValueFormatSettings formatSettings)
			: base(manager, enumSDKStdAttributeObserver.sdkobsVarValue, sdkValueObserver, initialValue, synchronizeInvokeProvider)
		{
			// This is set before the parser is assigned, because CreateEddVariableValue reads it
			// when formatting.
			_FormatSettings = formatSettings;

			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(ParseNativeValueToEddVariableValue));

			EddVariableTypeCode typeCode = initialValue.VariableTypeCode;
			_PaddedEddDataTypes = paddedEddDataTypes;
			_VariableTypeObserver = variableTypeObserver;

			if (_VariableTypeObserver != null)
			{
				// The trim flag is computed before the handler is attached, so the first parsed
				// value already uses it.
				_TrimValue = IsVariableValueToBeTrimmed();

				// add event handler to be notified when a property was changed
				_VariableTypeObserver.ValueChanged += new EventHandler(OnVariableTypeChanged);

				_VariableTypeObserver.Enabled = true;
			}
		}

		#region ManagedObserverBase

		/// <summary>
		/// <copydoc cref="ManagedObserverBase.Dispose(bool)"/>
		/// </summary>
		/// <param name="disposing">&lt;true&gt; to release managed and unmanaged resources; &lt;false&gt; to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_VariableTypeObserver != null)
				{
					if (_VariableTypeObserver.IsDisposed == false)
					{
						_VariableTypeObserver.ValueChanged -= new EventHandler(OnVariableTypeChanged);
						if (_VariableTypeObserver is IDisposable)
						{
							((IDisposable) _VariableTypeObserver).Dispose();
						}
					}
					_VariableTypeObserver = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Value parses
		
		/// <summary>
		/// Parses the native value (e.g. double) to an IEddVariableValue if necessary.
		/// </summary>
		private void ParseNativeValueToEddVariableValue(ParseNativeValueMethodArgs arguments)
		{
			if (arguments.NativeValue != null)
			{
				if (arguments.NativeValue is IEddVariableValue)
				{
					arguments.Value = arguments.NativeValue;
				}
				else
				{
					// The current value supplies the type, so native values are always interpreted
					// with the latest known type.
					IEddVariableValue oldValue = (IEddVariableValue) arguments.Value;
					IEddVariableValue newValue = CreateEddVariableValue(arguments.NativeValue, 
						oldValue.VariableType);

					// While the value is invalidated, a new value is assigned even if it compares
					// equal, so that the value is refreshed.
					if(IsInvalidated == true || oldValue.CompareTo(newValue) != 0)
					{
						arguments.Value = newValue;
					}
				}
			}
		}

		#endregion

		#region EventHandler

		/// <summary>
		/// Called by <see cref="_VariableTypeObserver"/> when the variable type value changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref="EventArgs"/>Empty because &lt;ValueChanged&gt; does not have arguments.</param>
		private void OnVariableTypeChanged(object sender, EventArgs e)
		{
			IEddVariableValue oldValue = (IEddVariableValue) Value;
			// A value is rebuilt only on a real type change, which avoids duplicate ValueChanged
			// notifications.
			if(oldValue.VariableType.CompareTo(_VariableTypeObserver.Value) != 0)
			{
				// The trim flag is updated first, because CreateEddVariableValue reads it.
				_TrimValue = IsVariableValueToBeTrimmed();

				// Create a new value base on the new type.
				Data::EddVariableValue eddVariableValue = CreateEddVariableValue(oldValue.NativeValue, 
					_VariableTypeObserver.Value);
				SetValueInternal(eddVariableValue);
			}
		}

		private bool IsVariableValueToBeTrimmed()
		{
			// This needs both _PaddedEddDataTypes and _VariableTypeObserver to be non-null; it is
			// only called when the type observer exists.
			bool trim = _PaddedEddDataTypes.Contains(_VariableTypeObserver.Value.NativeTypeCode);
			return trim;
		}

		private Data::EddVariableValue CreateEddVariableValue(object nativeValue, 
			IEddVariableType variableType)
		{
			bool isPassword = (variableType.TypeCode == EddVariableTypeCode.PasswordString);
			// Password contents are always dropped, so the real password text never reaches the
			// displayed value.
			object newNativeValue = isPassword ? null : nativeValue;

			// Only string values are trimmed, and only at the end; for example "ABC   " becomes
			// "ABC".
			if (_TrimValue == true && newNativeValue is string)
			{
				newNativeValue = ((String) newNativeValue).TrimEnd();
			}

			Data::EddVariableValue eddVariableValue = new Data::EddVariableValue(newNativeValue, 
				variableType,
				_FormatSettings);

			return eddVariableValue;
		}

		#endregion
	}
}
