/*
 * Extends the host so that non-empty FDT error messages go to the manager's error tracking while
 * an upload or download stage is set, and are ignored otherwise.
 */
using ZenbeFen.DeviceDriver.UploadDownload;
using DeviceDriverAccess;

namespace DeviceDriver
{
    public class CUploadDownloadHost2 : CUploadDownloadHost, IUploadDownloadHost
    {
        public CUploadDownloadHost2(CDeviceDriver deviceDriver, UploadDownloadManager uploadDownloadManager) :
            base(deviceDriver, uploadDownloadManager)
        {
        }

        public override void ShowFdtErrorMessage(string fdtMessage)
        {
            // Null and empty messages are dropped.
            if (fdtMessage != null && fdtMessage != string.Empty)
            {
                if (this.IsUploadActive || this.IsDownloadActive)
                {// CDEX001197
                    _UploadDownloadManager.TrackErrorMessage(fdtMessage);
                }
            }
        }

    }
}
