// Example FDT frame: the part of a frame that the DTM needs and no more. It creates the DTM,
// asks its catalogue information, instantiates it for the first device type of the catalogue and
// asks one function (About), printing what the DTM answers and tells. The licence server stand-in
// refuses every licence, so the DTM takes its unlicensed path.
using System;
using CWGenericBase;
using DDFDTFrameWork;
using ZenbeFen.BaseDefinitions;

namespace FdtFrame
{
    internal static class Program
    {
        private static int Main()
        {
            DDFDTFrameWorkMain dtm = new DDFDTFrameWorkMain();
            dtm.Events.ErrorMessage += delegate(string text) { Console.WriteLine("DTM message: " + text); };

            InformationInfo information = dtm.GetInformation();
            Console.WriteLine("DTM: {0} {1} ({2:yyyy-MM-dd}) by {3}", information.DeviceTypeName, information.Version,
                information.Date, information.DeviceTypeVendor);
            foreach (DeviceTypeInfo deviceType in information.DeviceTypes)
            {
                Console.WriteLine("Catalogue entry: {0} ({1})", deviceType.DeviceTypeName, deviceType.DeviceTypeVendor);
            }

            DeviceTypeInfo first = (DeviceTypeInfo)information.DeviceTypes[0];
            Console.WriteLine("Instantiate for '{0}': {1}", first.DeviceTypeName, dtm.InitNew(first) ? "done" : "refused");
            Console.WriteLine("Function About ({0}): {1}", (int)Functions.About,
                dtm.InvokeFunctionRequest(Guid.NewGuid().ToString(), (int)Functions.About, string.Empty) ? "started" : "refused");
            dtm.Release();
            return 0;
        }
    }
}
