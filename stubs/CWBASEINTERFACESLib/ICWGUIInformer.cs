// Stand-in for the DTM framework's base-interfaces COM type library (CWBASEINTERFACESLib), which is
// not part of the repo. Written from its implementers, the bridge's SdkDtmBridge and the core's
// iDTMUserInterfaceBase.
namespace CWBASEINTERFACESLib
{
    /// <summary>
    /// Lets the DTM tell its user interface about status bar parts, state changes and locking.
    /// </summary>
    public interface ICWGUIInformer
    {
        void SetStatusPart(int iPart, int idIcon, string bstrText);
        void OnStateChanged(int iState);
        void SetCustomStatusPart(int iPart, string bstrIconPath, string bstrText, int nWidth);
        void SetLock(bool bLock);
        void SetCustomLock(byte colBGRed, byte colBGGreen, byte colBGBlue, string bstrImagePath, bool bTransparent);
    }
}
