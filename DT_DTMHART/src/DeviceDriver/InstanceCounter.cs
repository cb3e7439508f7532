using System;
using System.Threading;

namespace DeviceDriver
{
    //**************************************************************************
    //
    // Instance_Counter
    //
    // This class is an example if an instance counter.  The class stores
    // the current number of object instances that have been created/destroyed
    //
    // NOTE: the counter is shared by all objects of this class.
    //
    public class InstanceCounter
    {
        //--------------------------------------------------------------
        //
        // CLASS DATA
        //
        // The number of instances of the 'something' that is currently
        // in existance
        private static Int32 _iDTM_InstanceCounter;

        //--------------------------------------------------------------
        //
        // METHODS
        //

        // Class constructor
        //
        //   INPUT  : none
        //
        //   OUTPUT : none
        //
        static InstanceCounter()
        {
            _iDTM_InstanceCounter = 0;
        }

        // Instances
        //
        //   INPUT  : none
        //
        //   OUTPUT : The number of current instances.
        //
        public int Instances
        {
            get
            {
                // The counter is static, so every InstanceCounter object reports the same total.
                return (_iDTM_InstanceCounter);
            }
        }


        // RemoveInstance
        //
        //   INPUT  : none
        //
        //   OUTPUT : none
        //
        public void RemoveInstance()
        {
            // Interlocked keeps the shared counter consistent across threads. Nothing prevents it
            // from going below zero when removes outnumber adds.
            Interlocked.Decrement(ref _iDTM_InstanceCounter);
        }


        // addInstance
        //
        //   INPUT  : none
        //
        //   OUTPUT : none
        //
        public void AddInstance()
        {
            Interlocked.Increment(ref _iDTM_InstanceCounter);
        }

    }		// End of InstanceCounter class

}
