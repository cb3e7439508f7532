/*
 * Concrete bridge for this module; it adds nothing beyond handing its user interface to the base
 * bridge.
 */
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001
{
	public class DtmBridge : SdkDtmBridge
	{
		public DtmBridge(IDtmUserInterface dtmUserInterface) : base(dtmUserInterface)
		{
		}
	}
}
