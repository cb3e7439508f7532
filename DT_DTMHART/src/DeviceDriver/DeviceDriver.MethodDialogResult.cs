/*
 * Outcomes of a method dialog wait. Confirmed is 0 and Aborted is 1, and the suspend and resume
 * states come after them.
 */
using DeviceDriver;

namespace DeviceDriver
{
    public enum MethodDialogResult : int
    {
        Terminated = 5,

        Wait = 4,

        Resume = 3,

        Suspend = 2,

        Aborted = 1,

        Confirmed = 0,
    }
}
