/*
 * Feeds GuiConfigurationBase an SdkGuiConfigurationBuilder built from the init settings; it adds
 * no behaviour of its own.
 */
using ZenbeFen.Frameworks.GenericUI.Configuration;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	public class SdkGuiConfiguration : GuiConfigurationBase
	{
		public SdkGuiConfiguration( SdkDtmBridgeInitSettings settings )
			: base( new SdkGuiConfigurationBuilder( settings ) )
		{
		}
	}
}
