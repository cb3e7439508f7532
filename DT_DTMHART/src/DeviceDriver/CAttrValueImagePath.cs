/*
 * Marks an ASCII string attribute value as an image path without adding behavior.
 */
namespace DeviceDriver
{
	public class CAttrValueImagePath : CAttrValueStringAsciiValue, Types.IAttrValueImagePath
	{
		public CAttrValueImagePath(string strValue) : base(strValue)
		{
		}
	}
}
