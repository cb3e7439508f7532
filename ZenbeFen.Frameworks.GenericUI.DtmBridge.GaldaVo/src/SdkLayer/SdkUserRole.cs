/*
 * Defines five user roles, valued 0 to 4 in declaration order.
 */
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
    public enum SdkUserRole
    {
        Observer,
        Operator,
    	Maintenance,
        PlanningEngineer,
        Administrator
    }
}
