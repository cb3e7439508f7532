using System;

using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;

using SDK=SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// This class is an observer for a DTM user info attribute.
	/// </summary>
	public class SdkDtmUserInfoObserver : SdkObserver
	{
		#region Constants
		/// <summary>
		/// Name of user role database variable.
		/// </summary>
		internal static readonly string UserRoleVariableName = "__DDC__FDTUserLevel";
		#endregion Constants

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="SdkDtmUserInfoObserver"/> class.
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
		internal SdkDtmUserInfoObserver(
			ObserverManagerBase manager,
			SDK.ISDKObserver sdkObserver,
			IDtmUserInfo initialValue,
			System.ComponentModel.ISynchronizeInvoke synchronizeInvokeProvider)
			: base(manager, SDK.enumSDKStdAttributeObserver.daqUserLevel, sdkObserver, initialValue, synchronizeInvokeProvider)
		{
			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToDtmUserInfoValue));
		}
		#endregion Initialization

		#region Private Methods
		/// <summary>
		/// Parses the native value to Dtm user info value.
		/// </summary>
		/// <param name="arguments">The parsing arguments.</param>
		private void ParseNativeValueToDtmUserInfoValue(ParseNativeValueMethodArgs arguments)
		{
			// A null native value keeps the current user info.
			if (arguments.NativeValue != null)
			{
				try
				{
					// Enum.Parse takes either a member name or a numeric string, so both
					// "Operator" and its number are accepted; unknown names throw and are reported
					// below.
					SdkUserRole sdkUserRole =
						(SdkUserRole)Enum.Parse(typeof(SdkUserRole), arguments.NativeValue.ToString());

					DtmUserRole observedDtmUserRole;
					// Enum.Parse also accepts numbers that match no member, and those fall through
					// to the default case.
					switch (sdkUserRole)
					{
						case SdkUserRole.Observer:
							observedDtmUserRole = DtmUserRole.Observer;
							break;
						case SdkUserRole.Operator:
							observedDtmUserRole = DtmUserRole.Operator;
							break;
						case SdkUserRole.Maintenance:
							observedDtmUserRole = DtmUserRole.Maintenance;
							break;
						case SdkUserRole.PlanningEngineer:
							observedDtmUserRole = DtmUserRole.PlanningEngineer;
							break;
						case SdkUserRole.Administrator:
							observedDtmUserRole = DtmUserRole.Administrator;
							break;
						default:
							throw new InvalidOperationException(String.Format("Unknown SDK user role is received: {0}", sdkUserRole));
					}

					IDtmUserInfo observedDtmUserInfo = (IDtmUserInfo)arguments.Value;
					// Only the role comes from the SDK; user name and OEM flag are copied from the
					// current value.
					IDtmUserInfo newObservedDtmUserInfo =
						new DtmUserInfo(observedDtmUserRole,
						observedDtmUserInfo.UserName,
						observedDtmUserInfo.IsOemUser);

					// The value is replaced only when the role actually changed, so repeated
					// notifications are not propagated.
					if (observedDtmUserInfo.CompareTo(newObservedDtmUserInfo) != 0)
					{
						arguments.Value = newObservedDtmUserInfo;
					}
				}
				catch (Exception exception)
				{
					DbC.Fail(this, "Failed to parse user role.", exception);
				}
			}
		}
		#endregion Private Methods
	}
}
