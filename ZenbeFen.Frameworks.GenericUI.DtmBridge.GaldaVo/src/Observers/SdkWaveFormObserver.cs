/*
 * Three observers for waveform attributes reported by the SDK. The two points observers differ
 * only in the attribute identifier they pass to SdkWaveFormPointsObserver: display variable data
 * or graph keypoints. SdkWaveFormTypeObserver registers a parse callback in its constructor. The
 * callback maps the native waveform type number onto EddWaveFormType and writes the result into
 * the parse arguments.
 */
using System;
using System.ComponentModel;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// Identical to SdkWaveFormKeyPointsObserver except for the attribute identifier passed to the
	/// base constructor.
	/// </summary>
	public class SdkWaveFormDataObserver : SdkWaveFormPointsObserver
	{
		public SdkWaveFormDataObserver( ObserverManagerBase manager, ISDKObserver sdkObserver, IEddWaveFormPoint[] initialValue, ISynchronizeInvoke synchronizeInvokeProvider, IDtmBridge dtmBridge )
			: base( manager, enumSDKStdAttributeObserver.sdkDisplayVariableData, sdkObserver, initialValue, synchronizeInvokeProvider, dtmBridge )
		{
		}
	}

	public class SdkWaveFormKeyPointsObserver : SdkWaveFormPointsObserver
	{
		public SdkWaveFormKeyPointsObserver( ObserverManagerBase manager, ISDKObserver sdkObserver, IEddWaveFormPoint[] initialValue, ISynchronizeInvoke synchronizeInvokeProvider, IDtmBridge dtmBridge )
			: base( manager, enumSDKStdAttributeObserver.sdkobsGraphKeypoints, sdkObserver, initialValue, synchronizeInvokeProvider, dtmBridge )
		{
		}
	}

	public class SdkWaveFormTypeObserver : SdkObserver
	{
		#region Constructor Block

		public SdkWaveFormTypeObserver( ObserverManagerBase manager, ISDKObserver sdkObserver, object initialValue, ISynchronizeInvoke synchronizeInvokeProvider )
			: base( manager, enumSDKStdAttributeObserver.sdkDisplayVariableWaveFormType, sdkObserver, initialValue, synchronizeInvokeProvider )
		{
			// Hands ParseNativeValueToEddWaveFormType to the base class as the callback for this
			// attribute's native values.
			AssingParseNativeValueMethod( new ParseNativeValueMethod( ParseNativeValueToEddWaveFormType ) );
		}

		#endregion

		#region Private Methods

		private void ParseNativeValueToEddWaveFormType( ParseNativeValueMethodArgs arguments )
		{
			// A null native value leaves arguments.Value untouched.
			if( arguments.NativeValue != null )
			{
				try
				{
					// Any value Convert.ToInt32 cannot convert throws and reaches the catch below.
					// A number with no mapping reaches it too, through the default case.
					enumSDKDDWaveFormType iNativeType = ( enumSDKDDWaveFormType )Convert.ToInt32( arguments.NativeValue );
					EddWaveFormType specifiedEddType;
					switch( iNativeType )
					{
						case enumSDKDDWaveFormType.sdkWaveFormTypeCommandTypeString:
							specifiedEddType = EddWaveFormType.CommandBitmapString;
							break;
						case enumSDKDDWaveFormType.sdkWaveFormTypeEnumTypeString:
							specifiedEddType = EddWaveFormType.EnumBitmapString;
							break;
						case enumSDKDDWaveFormType.sdkWaveFormTypeSimple:
							specifiedEddType = EddWaveFormType.Simple;
							break;
						case enumSDKDDWaveFormType.sdkWaveFormTypeComplexTypeString:
							specifiedEddType = EddWaveFormType.ComplexBitmapString;
							break;
						default:
							throw new InvalidOperationException( string.Format( "Unknown native value is received: {0}.", iNativeType ) );
					}

					// Assigns only when the mapped type differs, so an unchanged value is not
					// written again. The unboxing cast needs arguments.Value to already hold an
					// EddWaveFormType; otherwise it throws and DbC.Fail reports it.
					if( ( EddWaveFormType )arguments.Value != specifiedEddType )
					{
						arguments.Value = specifiedEddType;
					}
				}
				catch( Exception exc )
				{
					// Every failure is routed to DbC.Fail, including the unknown-value exception
					// thrown above.
					DbC.Fail( this, "Failed to parse variable type attribute value.", exc );
				}
			}
		}

		#endregion
	}
}
