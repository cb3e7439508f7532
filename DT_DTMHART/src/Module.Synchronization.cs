using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DeviceDriver;
using DeviceDriver.Util;
using DeviceDriverAccess;
using ZenbeFen.EddCustomStyle;
using CoDIA.Infrastructure.DesignByContract;

internal partial class Module
{
    /// <summary>
    /// Body is empty, so destroying an event range releases nothing.
    /// </summary>
    public static unsafe void DestroyEventRange(hCevent** _First, hCevent** _Last, std.abr* _Al, std._Scalar_ptr_iterator_tag iteratorTag)
    {
    }
    /// <summary>
    /// Stores the ID of the UI thread.
    /// </summary>
    /// <param name="uiThreadID"></param>
    public static void SetUIThreadId(uint uiThreadID)
    {
        // Stored in a static field, so the value is shared across the whole process and the last
        // call wins.
        Module.UIthreadID = uiThreadID;
    }
    /// <summary>
    /// Construct an event control object with the specified handle and signalling state of false.<BR>
    /// Sets the web-event-handle for the controller to the specified handle and the signalling state to false.
    /// </summary>
    /// <param name="c">The controller to initialize.</param>
    /// <param name="h">The web-event-handler to be assigned to the specified event controller.</param>
    /// <returns>The initialized controller.</returns>
    internal static unsafe hCevent.hCeventCntrl* InitializeEventControl(hCevent.hCeventCntrl* c, int h)
    {
        // The handle is stored before the state is reset, so a new control always starts with the
        // handle set and the signalling state at zero.
        c->hEvent = h;
        Module.ResetEventState(c);
        return c;
    }

    /// <summary>
    /// Blocks the current thread and waits for a web-event to occur or a timeout to expire.
    /// </summary>
    /// <param name="c">Specifies the web-event to wait for.</param>
    /// <param name="ulTimeOut">The timeout period to wait for the event.</param>
    /// <returns>Returns 0, if the specified event has been signalled
    /// before the specified timeout period expires, otherwise a timeout error.</returns>
    internal static unsafe int WaitForEvent(hCevent.hCeventCntrl* c, uint ulTimeOut)
    {
        // Result is 0 when the wait succeeds and 0x102 when WaitOne returns false.
        int t;

        // Blocks for at most ulTimeOut. The stored signalling state read by IsEventSignaled is
        // neither read nor changed here.
        if (CSynchronizationSupport.WaitOne(c->hEvent, ulTimeOut) == false)
        {
            t = 0x102;
        }
        else
        {
            t = 0;
        }

        return t;
    }

    /// <summary>
    /// Blocks the current thread and waits for a web-event to occur or a timeout to expire.
    /// </summary>
    /// <param name="c">Specifies the web-event to wait for.</param>
    /// <param name="ulTimeOut">The timeout period to wait for the event.</param>
    /// <returns>Returns 0, if the specified event has been signalled
    /// before the specified timeout period expires, otherwise a timeout error.</returns>
    internal static unsafe int WaitForEventSignal(hCevent.hCeventCntrl* c, uint ulTimeOut)
    {
        // Same contract as WaitForEvent: 0 when signalled, 0x102 when the wait times out.
        int t;

        if (CSynchronizationSupport.WaitOne(c->hEvent, ulTimeOut) == false)
        {
            t = 0x102;
        }
        else
        {
            t =0;
        }

        return t;
    }

    /// <summary>
    /// Trigger an event.
    /// </summary>
    /// <param name="c">Specifies the web-event to trigger.</param>
    internal static unsafe void TriggerEvent(hCevent.hCeventCntrl* c)
    {
        // Signals through the handle only. The stored signalling state read by IsEventSignaled is
        // left unchanged.
        CSynchronizationSupport.TriggerEvent(c->hEvent);
    }

    /// <summary>
    /// Internal method that sets the signalling state of the specified event to false.
    /// </summary>
    /// <param name="c">Specifies the web-event to reset.</param>
    internal static unsafe void ResetEventState(hCevent.hCeventCntrl* c)
    {
        *((int*)c + 1) = 0;
    }

    /// <summary>
    /// Internal method that checks if the specified event is signaled.<BR>
    /// </summary>
    /// <param name="c">Specifies the web-event to check.</param>
    /// <returns>The stored signalling state of the web-event.</returns>
    internal static unsafe int IsEventSignaled(hCevent.hCeventCntrl* c)
    {
        // Reads the second int of the control block, the same slot that ResetEventState sets to
        // zero.
        int iStatus = *((int*)c + 1);
        return iStatus;
    }

    /// <summary>
    /// Only the handle is stored. Unlike InitializeEventControl, no state field is reset.
    /// </summary>
    internal static unsafe hCmutex.hCmutexCntrl* InitializeMutexControl(hCmutex.hCmutexCntrl* c, int h)
    {
        c->hEvent = h;
        return c;
    }

    /// <summary>
    /// ulTimeOut is not used. Enter blocks until it returns, so this always returns 0.
    /// </summary>
    internal static unsafe int AcquireMutex(hCmutex.hCmutexCntrl* c, uint ulTimeOut)
    {
        int t;

        // Each successful acquire must be paired with ReleaseMutex on the same control, or the
        // handle stays held.
        CSynchronizationSupport.Enter(c->hEvent);
        t = 0;

        return t;
    }

    /// <summary>
    /// Must run on a control previously passed to AcquireMutex.
    /// </summary>
    internal static unsafe void ReleaseMutex(hCmutex.hCmutexCntrl* c)
    {
        CSynchronizationSupport.Exit(c->hEvent);
    }

    /// <summary>
    /// The allocated GCHandle keeps the provider alive until FreeProviderHandle is called. The
    /// first int of c owns that handle.
    /// </summary>
    internal static unsafe aby* InitializeProviderHandle(aby* c, CZipFileAccessRedirectionProvider t)
    {
        // Every Alloc here needs exactly one matching FreeProviderHandle, or the provider is never
        // collected.
        GCHandle h = GCHandle.Alloc(t);
        IntPtr hSelf = (IntPtr)h;
        *((int*)c + 0) = hSelf.ToInt32();
        return c;
    }

    /// <summary>
    /// After this call the slot holds 0, so GetProvider and GetProviderReadOnly must not be called
    /// again until the control is re-initialized.
    /// </summary>
    internal static unsafe void FreeProviderHandle(aby* c)
    {
        IntPtr hSelf = new IntPtr(*((int*)c + 0));
        GCHandle h = (GCHandle)hSelf;
        // Freeing releases the provider for collection. Casting the stored int back to a GCHandle
        // after this is no longer valid.
        h.Free();
        *((int*)c + 0) = 0;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored int on every call. This requires
    /// InitializeProviderHandle to have run and FreeProviderHandle not to have run yet.
    /// </summary>
    internal static unsafe CZipFileAccessRedirectionProvider GetProvider(aby* c)
    {
        IntPtr hSelf = new IntPtr(*((int*)c + 0));
        GCHandle h = (GCHandle)hSelf;
        return (CZipFileAccessRedirectionProvider)h.Target;
    }

    /// <summary>
    /// Returns the same object as GetProvider. Nothing here prevents writes to it.
    /// </summary>
    internal static unsafe CZipFileAccessRedirectionProvider GetProviderReadOnly(aby* c)
    {
        IntPtr hSelf = new IntPtr(*((int*)c + 0));
        GCHandle h = (GCHandle)hSelf;
        return (CZipFileAccessRedirectionProvider)h.Target;
    }
}
