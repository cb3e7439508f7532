using System ;
using System.Collections ;
using System.Runtime.CompilerServices ;
using ZenbeFen.DeviceDriverDecorator.CallbackRedirectors ;
using ZenbeFen.DeviceDriverDecorator.Interface ;
using CoDIA.Infrastructure.DesignByContract ;

#if DEBUG
[assembly: InternalsVisibleTo("DeviceDriverDecoratorTest")]
#endif

namespace ZenbeFen.DeviceDriverDecorator.ObserverManagement
{
	public class SetValueCallbackManager : ObserverManagerBase
	{
		#region Constructors

		public SetValueCallbackManager( IDeviceDriverDecorator deviceDriverDecorator,
		                                IRouter router ) :
			base( deviceDriverDecorator , router )
		{
		}
		#endregion

		public Types.tSetValueCallBack RegisterSetValueObserver( int tloAttributeId ,
		                                                         Types.tSetValueCallBack observer )
		{
			DbC.RequireMemberNotNull( this , new object[] { observer } ) ;

			Types.tSetValueCallBack deviceDriverObserver = null ;

			SetValueCallbackRedirector observerWrapper = new SetValueCallbackRedirector(	_DeviceDriverDecorator ,
			                                                                             this ,
			                                                                             _router ,
			                                                                             observer ) ;

			if( AddObserver( tloAttributeId, observerWrapper ) )
			{
				deviceDriverObserver = observerWrapper.DeviceDriverObserver ;
			}

			return deviceDriverObserver ;
		}

		/// <summary>
		/// Get the observer registered using the specified parameters.
		/// </summary>
		/// <param name="tloAttributeId">The TLO attribute ID being observed.</param>
		/// <param name="observer">The callback provided (by the client) at registration. Not the device driver, the Decorator passes its own callback to the device driver.</param>
		public SetValueCallbackRedirector GetSetValueObserver( int tloAttributeId ,
		                                                       Types.tSetValueCallBack observer )
		{
			DbC.RequireParameterNotNull( this , observer ) ;

			SetValueCallbackRedirector observerWrapper = null ;

			System.Threading.Monitor.Enter( _Observers ) ;
			if( _Observers.Contains( tloAttributeId ) )
			{
				Hashtable controlInterfaceObservers = (Hashtable)_Observers[ tloAttributeId ] ;
				if( controlInterfaceObservers != null )
				{
					if( controlInterfaceObservers.Contains( observer )  )
					{
						observerWrapper = (SetValueCallbackRedirector)controlInterfaceObservers[ observer ] ;
					}
				}
			}
			System.Threading.Monitor.Exit( _Observers ) ;

			return observerWrapper ;
		}

	} // End class
} // End namespace
