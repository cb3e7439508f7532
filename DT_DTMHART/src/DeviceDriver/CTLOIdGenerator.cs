using System.Threading;

namespace DeviceDriver
{
    /// <summary>
    /// This class is used to generate ids for static text objects and complex reference objects.<BR>
    /// According to the CODIA specification the ids have to be in the range 0x8000-0xffff.
    /// </summary>
    public class CTLOIdGenerator
    {
        /// <summary>
        /// Holds the next valid static text or complex reference ID
        /// </summary>
        private short _shCurrentTLOId;
        /// <summary>
        /// To synchronize the access on _shCurrentTLOId
        /// </summary>
        private object _shCurrentTLOIdLock;
        /// <summary>
        /// Determines the next valid TLOID
        /// </summary>
        /// <returns></returns>
        public short GenerateTLOId()
        {
            // Example: if the counter holds 5, 5 | 0x8000 gives 0x8005, which as a short is
            // -32763.
            short shGenerated = 0;
            // To synchronize the access on _shCurrentTLOId
            try
            {
                // Enter critical section
                Monitor.Enter(_shCurrentTLOIdLock);
                // Get the current ID and increment it
                shGenerated = _shCurrentTLOId++;
            }
            finally
            {
                // Dispose critical section
                Monitor.Exit(_shCurrentTLOIdLock);
            }
            // Set the MSB to 1 to "mark" TLO ids
            shGenerated = (short)(shGenerated | 0x8000);

            // The counter is a short, so it wraps after 0x7FFF. After 32768 calls the ids repeat,
            // because the OR hides the sign bit.
            return shGenerated;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CTLOIdGenerator()
        {
            // The lock object is created here and never replaced, so every caller locks the same
            // instance.
            _shCurrentTLOId = 0;
            _shCurrentTLOIdLock = new object();
        }
    }
}
