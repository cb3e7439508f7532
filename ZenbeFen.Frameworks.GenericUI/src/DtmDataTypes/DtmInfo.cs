/*
 * Declares the DTM state the user interface reads, and a base class, DtmInfo, that holds
 * connection state, data source and user for a subclass to set through its protected methods. Each
 * setter stores the value first and then raises the matching event, so a handler that reads the
 * property sees the new value. The events carry EventArgs.Empty, so listeners must read the
 * properties. The language and the progress-bar settings come straight from the subclass's
 * overrides and raise no event.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.DtmDataTypes
{
    public enum DtmConnectionState { Disconnected, NotConnected, Connecting, Connected }

    public enum DtmDataSourceState { Online, ReadWrite, Locked, Paused }

    /// <summary>
    /// Online is a second name for EddServer, so the two compare equal and a switch cannot have a
    /// case for each.
    /// </summary>
    public enum DtmDataSourceType { LiveDevice, EddServer, Local, Database, Online = EddServer }

    public enum DtmUserRole { Observer, Operator, Maintenance, PlanningEngineer, Administrator, User, UserRoleRestricted }

    public interface IDtmUserInfo : IComparable
    {
        DtmUserRole UserRole { get; }
        string UserName { get; }
        bool IsOemUser { get; }
    }

    public interface IDtmDataSourceInfo : IComparable
    {
        DtmDataSourceType DataSourceType { get; }
        DtmDataSourceState DataSourceState { get; }
    }

    public interface IDtmInfo
    {
        DtmConnectionState ConnectionState { get; }
        IDtmDataSourceInfo DataSource { get; }
        IDtmUserInfo User { get; }
        string GetLanguageId { get; }
        GuiBarProgressItemSettings ProgressBarSettings { get; }
        event EventHandler ConnectionStateChanged;
        event EventHandler DataSourceChanged;
        event EventHandler UserChanged;
        event EventHandler CommunicationProgress;
    }

    /// <summary>
    /// What the user interface shows of the DTM's state: connection, data source, user and
    /// communication activity. The bridge's subclass feeds it; each change raises its event.
    /// </summary>
    public abstract class DtmInfo : IDtmInfo
    {
        public DtmConnectionState ConnectionState { get { return _ConnectionState; } }

        public IDtmDataSourceInfo DataSource { get { return _DataSource; } }

        public IDtmUserInfo User { get { return _User; } }

        public abstract string GetLanguageId { get; }

        /// <summary>
        /// Null unless a subclass overrides it, so callers must allow for no settings.
        /// </summary>
        public virtual GuiBarProgressItemSettings ProgressBarSettings { get { return null; } }

        public event EventHandler ConnectionStateChanged;
        public event EventHandler DataSourceChanged;
        public event EventHandler UserChanged;
        public event EventHandler CommunicationProgress;

        protected void SetConnectionState(DtmConnectionState connectionState)
        {
            // Only a real change raises the event: setting Connected twice in a row raises
            // ConnectionStateChanged once.
            bool changed = _ConnectionState != connectionState;
            _ConnectionState = connectionState;
            if (changed)
            {
                Raise(ConnectionStateChanged);
            }
        }

        protected void SetDataSource(IDtmDataSourceInfo dataSource)
        {
            // Data source and user, unlike the connection state, raise their event on every call,
            // even when the same object or null is set again.
            _DataSource = dataSource;
            Raise(DataSourceChanged);
        }

        protected void SetUser(IDtmUserInfo user)
        {
            _User = user;
            Raise(UserChanged);
        }

        protected void OnCommunicationProgress()
        {
            Raise(CommunicationProgress);
        }

        /// <summary>
        /// The delegate arrives as a copy of the event field, so subscribers added or removed
        /// during the call don't change this invocation.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private DtmConnectionState _ConnectionState = DtmConnectionState.Disconnected;
        private IDtmDataSourceInfo _DataSource;
        private IDtmUserInfo _User;
    }
}
