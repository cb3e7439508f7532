/*
 * Describes a DTM session in two immutable values: its data source, given by a type and a state,
 * and its user, given by a role, a name and an OEM flag. Each value's CompareTo only tells equal
 * (0) from not equal (1) and never gives an order.
 */
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes
{
    /// <summary>Where the DTM's data comes from and in which state that source is.</summary>
    public class DtmDataSourceInfo : IDtmDataSourceInfo
    {
        public DtmDataSourceInfo(DtmDataSourceType dataSourceType, DtmDataSourceState dataSourceState)
        {
            _DataSourceType = dataSourceType;
            _DataSourceState = dataSourceState;
        }

        public DtmDataSourceType DataSourceType { get { return _DataSourceType; } }
        public DtmDataSourceState DataSourceState { get { return _DataSourceState; } }

        public int CompareTo(object obj)
        {
            IDtmDataSourceInfo other = obj as IDtmDataSourceInfo;
            // Returns 0 only when obj is an IDtmDataSourceInfo with the same type and the same
            // state. Null, another type or any difference gives 1, so this cannot be used for
            // sorting.
            return other != null && other.DataSourceType == _DataSourceType && other.DataSourceState == _DataSourceState ? 0 : 1;
        }

        private readonly DtmDataSourceType _DataSourceType;
        private readonly DtmDataSourceState _DataSourceState;
    }

    /// <summary>The role of the user of the DTM.</summary>
    public class DtmUserInfo : IDtmUserInfo
    {
        /// <summary>
        /// A single shared Observer user with an empty name and no OEM flag, built through the
        /// one-argument constructor.
        /// </summary>
        public static readonly DtmUserInfo Empty = new DtmUserInfo(DtmUserRole.Observer);

        public DtmUserInfo(DtmUserRole userRole)
            : this(userRole, string.Empty, false)
        {
        }

        public DtmUserInfo(DtmUserRole userRole, string userName, bool isOemUser)
        {
            _UserRole = userRole;
            UserName = userName;
            IsOemUser = isOemUser;
        }

        public DtmUserRole UserRole { get { return _UserRole; } }
        public string UserName { get; private set; }
        public bool IsOemUser { get; private set; }

        public int CompareTo(object obj)
        {
            IDtmUserInfo other = obj as IDtmUserInfo;
            // Names are compared with ==, which is ordinal and case-sensitive, so "Admin" and
            // "admin" differ. A null name equals only another null name.
            return other != null && other.UserRole == _UserRole && other.UserName == UserName && other.IsOemUser == IsOemUser ? 0 : 1;
        }

        private readonly DtmUserRole _UserRole;
    }
}
