/*
 * Overrides several Config defaults in its constructor and then builds the driver configuration
 * from the result.
 */
namespace DeviceDriverProxy
{
    public class CustomDefinitions : Config
    {
        public CustomDefinitions()
        {
            _ZipLibPassword = "<ZIP_LIB_PASSWORD>";
            _CustomZipLibPassword = "<CUSTOM_ZIP_LIB_PASSWORD>";
            _EDDLEnhancements = true;
            _TimeValueWithScaleAndFormat = false;
            _CatalogErrorDeviceType = "PS3500-DM";
            // Runs last so the configuration picks up the values assigned above.
            initialize();
        }
    }
}
