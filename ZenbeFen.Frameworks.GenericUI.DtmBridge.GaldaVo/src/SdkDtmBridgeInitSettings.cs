/*
 * Holds the settings an SDK bridge starts from: a configuration data path with fixed configuration
 * and schema file names, a file locator over that path, and values taken from the SDK module init
 * string. Each init-string property looks up its key on every read and falls back when the key is
 * absent, so results follow the store's current contents.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo
{
	public class SdkDtmBridgeInitSettings : MarshalByRefObject, IDtmBridgeInitSettings
	{
		/// <summary>
		/// The key names are internal so other classes in the assembly can look up the same
		/// init-string entries.
		/// </summary>
		internal static readonly String _InitStringRootMenuKey = "RootMenu";
		private static readonly String _DefaultRootMenu = "root_menu";

		internal static readonly String _InitStringAcessTypeKey = "AcessType";
		private static readonly EddAccessType _DefaultAcessType = EddAccessType.Online;

		internal static readonly String _InitStringGuiLayoutKey = "GuiLayout";
		private static readonly String _DefaultGuiLayout = "Advanced";

		internal static readonly String _InitStringToolbarMenuKey = "ToolbarMenu";    

		private static readonly String _DtmIdentificationMenuOnline = "__DDC__OnlineIdentificationAreaMenu";
		private static readonly String _DtmIdentificationMenuOffline = "__DDC__OfflineIdentificationAreaMenu";

		private readonly SdkInitStringStore _SdkInitStringStore;

		private readonly String _DtmConfigurationPath;
		private readonly String _DtmConfigurationFileName;
		private readonly String _DtmConfigurationSchemaFileName;
        private readonly String _ModulePath;
		private readonly FileLocator _FileLocator;

		public SdkDtmBridgeInitSettings(String configurationDataPath, String sdkModuleInitStrng)
		{
			_SdkInitStringStore = new SdkInitStringStore(sdkModuleInitStrng);

			_DtmConfigurationPath = configurationDataPath;
			_DtmConfigurationFileName = "DtmGuiConfiguration.xml";
			_DtmConfigurationSchemaFileName = "DtmGuiConfiguration.xsd";

            _ModulePath = configurationDataPath;
 
			// The locator searches only the configuration data path, which is also returned as
			// ModulePath.
			_FileLocator = new FileLocator(new String[] { configurationDataPath });
		}

		public String DtmRootMenu
		{
			get
			{
				if (SdkInitStringStore.ContainsKey(_InitStringRootMenuKey))
					return SdkInitStringStore.GetValue(_InitStringRootMenuKey);

				return _DefaultRootMenu;
			}
		}

		public String DtmIdentificationMenu
		{
			// Follows DtmDataAccessType, so the chosen menu changes with the AcessType entry.
			get { return (DtmDataAccessType == EddAccessType.Online) ? _DtmIdentificationMenuOnline : _DtmIdentificationMenuOffline; }
		}

		public EddAccessType DtmDataAccessType
		{
			get
			{
				// The comparison ignores case: "online" upper-cases to "ONLINE" and gives Online,
				// while any other present value, even an empty one, gives Offline; only a missing
				// key yields the Online default.
				if (SdkInitStringStore.ContainsKey(_InitStringAcessTypeKey))
					return (String.Equals((SdkInitStringStore.GetValue(_InitStringAcessTypeKey).ToUpper()), "ONLINE")) ? EddAccessType.Online : EddAccessType.Offline;
				
				return _DefaultAcessType;
			}
		}

		public String GuiLayout
		{
			get
			{
				// A missing key gives an empty string, not the value of DefaultGuiLayout, which is
				// a separate property.
				if (SdkInitStringStore.ContainsKey(_InitStringGuiLayoutKey))
					return SdkInitStringStore.GetValue(_InitStringGuiLayoutKey);

				return String.Empty;
			}
		}

		public String DefaultGuiLayout
		{
			get { return _DefaultGuiLayout; }
		}

		public String DtmConfigurationFileName
		{
			get { return _DtmConfigurationFileName; }
		}

		public String DtmConfigurationSchemaFileName
		{
			get { return _DtmConfigurationSchemaFileName; }
		}

		public String DtmConfigurationPath
		{
			get { return _DtmConfigurationPath; }
		}

        public String ModulePath
        {
            get { return _ModulePath; }
        }

		public FileLocator FileLocator
		{
			get { return _FileLocator; }
		}

		public String DtmToolbarMenu
		{
			get
			{
				// An absent key yields an empty string rather than a default menu name.
				if (SdkInitStringStore.ContainsKey(_InitStringToolbarMenuKey))
					return SdkInitStringStore.GetValue(_InitStringToolbarMenuKey);

				return String.Empty;
			}
		}

		public SdkInitStringStore SdkInitStringStore
		{
			get { return _SdkInitStringStore; }
		}
	}
}
