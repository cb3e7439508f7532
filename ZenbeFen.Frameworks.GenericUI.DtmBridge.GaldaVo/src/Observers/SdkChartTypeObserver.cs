using System;

using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using SDK=SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// This class is an observer for chart type attribute.
	/// </summary>
	public class SdkChartTypeObserver : SdkObserver
	{
		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="SdkChartTypeObserver"/> class.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="sdkObserver">The SDK observer to decorate while initializing this instance.</param>
		/// <param name="initialValue">The initial value.</param>
		/// <param name="synchronizeInvokeProvider">The sync invoke provider.</param>
		/// <exception cref="ArgumentNullException">
		///		<para><paramref name="manager"/> is a null reference.</para>
		///		<para>-or-</para>
		///		<para><paramref name="sdkObserver"/> is a null reference.</para>
		/// </exception>
		public SdkChartTypeObserver(
			ObserverManagerBase manager,
			SDK.ISDKObserver sdkObserver,
			object initialValue,
			System.ComponentModel.ISynchronizeInvoke synchronizeInvokeProvider)
			: base(manager, SDK.enumSDKStdAttributeObserver.daqChartType, sdkObserver, initialValue, synchronizeInvokeProvider)
		{
			// The parse delegate is registered here because the base constructor gets no parser;
			// native values arriving before this line have no parser to run.
			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToEddChartType));
		}
		#endregion Initialization

		#region Private Methods
		/// <summary>
		/// Parses the native value to Edd chart type value.
		/// </summary>
		/// <param name="arguments">The parsing arguments.</param>
		private void ParseNativeValueToEddChartType(ParseNativeValueMethodArgs arguments)
		{
			// A null native value is ignored and the previous chart type is kept.
			if (arguments.NativeValue != null)
			{
				try
				{
					// Convert.ToInt32 accepts any boxed integral or numeric string form the COM
					// side delivers, so the cast to the SDK enum works whatever the variant's
					// underlying type.
					SDK.enumSDKDDChartType sdkChartTypeValue = (SDK.enumSDKDDChartType)Convert.ToInt32(arguments.NativeValue);

					EddChartType observedEddChartTypeValue;
					switch (sdkChartTypeValue)
					{
						case SDK.enumSDKDDChartType.enumSDK_DDNoChart:
							observedEddChartTypeValue = EddChartType.DdNoChart;
							break;
						case SDK.enumSDKDDChartType.enumSDK_DDBarChart:
							observedEddChartTypeValue = EddChartType.DdBarChart;
							break;
						case SDK.enumSDKDDChartType.enumSDK_DDLineChart:
							observedEddChartTypeValue = EddChartType.DdLineChart;
							break;
						case SDK.enumSDKDDChartType.enumSDK_DDPieChart:
							observedEddChartTypeValue = EddChartType.DdPieChart;
							break;
						case SDK.enumSDKDDChartType.enumSDK_DDScatterChart:
							observedEddChartTypeValue = EddChartType.DdScatterChart;
							break;
						case SDK.enumSDKDDChartType.enumSDK_DDPercentStackChart:
							observedEddChartTypeValue = EddChartType.DdPercentStackChart;
							break;
						default:
							// Values outside the six known chart types end up in the catch below
							// and are reported, leaving the current value unchanged.
							throw new InvalidOperationException(String.Format("Unknown native value is received: {0}.", sdkChartTypeValue));
					}

					// Value is assigned only on a real change, so an identical notification leaves
					// Value untouched. This assumes Value already holds an EddChartType; any other
					// type throws and is reported as a parse failure.
					if ((EddChartType)arguments.Value != observedEddChartTypeValue)
					{
						arguments.Value = observedEddChartTypeValue;
					}
				}
				catch (Exception exception)
				{
					DbC.Fail(this, "Failed to parse chart type attribute value.", exception);
				}
			}
		}
		#endregion Private Methods
	}
}
