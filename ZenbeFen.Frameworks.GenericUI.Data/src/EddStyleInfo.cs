#region Using Directives

using System;
using ZenbeFen.Frameworks.GenericUI.Core;

using CoDIA.Infrastructure.Logging;
using ZenbeFen.EddCustomStyle;

#endregion // Using Directives

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// <para>A simple container to provide information about an EDD style. In addition to pointing out
	/// things which are actually EDD style, it also seeks to catch simple misspellings or other exceptions.</para>
	/// </summary>
	public class EddStyleInfo
	{
		#region Static member data

		private static readonly string _DialogStyle = "DIALOG";
		private static readonly string _WindowStyle = "WINDOW";
		private static readonly string _PageStyle = "PAGE";
		private static readonly string _GroupStyle = "GROUP";
		private static readonly string _MenuStyle = "MENU";
		private static readonly string _CollectionStyle = "COLLECTION";
		private static readonly string _TableStyle = "TABLE";
		private static readonly string _WizardStyle = "SEQUENCETABLE";
		private static readonly string _NamurStyle = "NAMUR_STATUS";

		private static readonly string _IdentificationAreaLeftImageStyle = "IDENTIFICATION_AREA_LEFT_IMAGE";
		private static readonly string _IdentificationAreaRightImageStyle = "IDENTIFICATION_AREA_RIGHT_IMAGE";
		private static readonly string _IdentificationAreaParametersStyle = "IDENTIFICATION_AREA_PARAMETERS";

		#endregion
		#region Private member data

		private readonly bool _IsKnown;
		private readonly bool _IsEddSpecified;
		private readonly bool _IsEmpty;
		private readonly bool _IsDialog;
		private readonly bool _IsWindow;
		private readonly bool _IsPage;
		private readonly bool _IsGroup;
		private readonly bool _IsMenu;
		private readonly bool _IsTable;
		private readonly bool _IsPlugin;
		private readonly bool _IsCollection;
		private readonly bool _IsWizard;
		private readonly bool _IsNamur;
		private readonly bool _IsIdentificationAreaLeftImage;
		private readonly bool _IsIdentificationAreaRightImage;
		private readonly bool _IsIdentificationAreaParameters;

		private readonly TopLevelObjectStyle _PluginStyle;
		#endregion
		#region ECStyleInfo + property accessors

		/// <summary>
		/// <para>Constructor.</para>
		/// </summary>
		/// <param name="style">
		/// <para>The raw EDD style.</para>
		/// </param>
		public EddStyleInfo(string style)
		{
			// Starts from the state for a null or empty style: known, EDD-specified and empty.
			// Every branch below only switches on the flags it needs.
			_IsKnown = true;
			_IsEddSpecified = true;
			_IsEmpty = true;
			_IsDialog = false;
			_IsWindow = false;
			_IsPage = false;
			_IsGroup = false;
			_IsMenu = false;
			_IsTable = false;
			_IsPlugin = false;
			_IsCollection = false;
			_IsWizard = false;
			_IsNamur = false;
			_IsIdentificationAreaLeftImage = false;
			_IsIdentificationAreaRightImage = false;
			_IsIdentificationAreaParameters = false;
			_PluginStyle = new TopLevelObjectStyle();
			if (GuiHelper.IsNullOrEmptyString(style) == false)
			{
				_IsEmpty = false;
				// A non-empty style counts as not EDD-specified until a branch proves otherwise.
				// SEQUENCETABLE, the identification areas, NAMUR_STATUS and COLLECTION
				// deliberately leave it false.
				_IsEddSpecified = false;
				// The comparisons ignore case, so "table" and "Table" both match. At most one flag
				// is set, because the first match wins.
				if (string.Compare(style, _TableStyle, true) == 0)
				{
					_IsTable = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _PageStyle, true) == 0)
				{
					_IsPage = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _GroupStyle, true) == 0)
				{
					_IsGroup = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _WindowStyle, true) == 0)
				{
					_IsWindow = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _DialogStyle, true) == 0)
				{
					_IsDialog = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _MenuStyle, true) == 0)
				{
					_IsMenu = true;
					_IsEddSpecified = true;
				}
				else if (string.Compare(style, _WizardStyle, true) == 0)
				{
					_IsWizard = true;
				}
				else if (string.Compare(style, _IdentificationAreaLeftImageStyle, true) == 0)
				{
					_IsIdentificationAreaLeftImage = true;
				}
				else if (string.Compare(style, _IdentificationAreaRightImageStyle, true) == 0)
				{
					_IsIdentificationAreaRightImage = true;
				}
				else if (string.Compare(style, _IdentificationAreaParametersStyle, true) == 0)
				{
					_IsIdentificationAreaParameters = true;
				}
				else if (string.Compare(style, _NamurStyle, true) == 0)
				{
					_IsNamur = true;
				}
				else if (string.Compare(style, _CollectionStyle, true) == 0)
				{
					_IsCollection = true;
				}
				else
				{
					// Any other string is treated as plugin XML. It stays unknown unless the parse
					// yields a plugin or one of the recognised base styles.
					_IsKnown = false;
					try
					{
						TopLevelObjectStyle pluginStyle = TopLevelObjectStyle.FromXml(style);
						// The parsed style is kept even when it defines neither a plugin nor a
						// base style, so GetPluginStyle returns what was read.
						_PluginStyle = pluginStyle;
						if (pluginStyle.IsPluginDefined)
						{
							_IsPlugin = true;
							_IsKnown = true;
						}
						// A plugin can also set a base style, so IsPlugin and one container flag
						// may both be true.
						if (pluginStyle.IsBaseStyleEmpty)
						{
							_IsEmpty = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleTable)
						{
							_IsTable = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStylePage)
						{
							_IsPage = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleGroup)
						{
							_IsGroup = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleWindow)
						{
							_IsWindow = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleDialog)
						{
							_IsDialog = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleMenu)
						{
							_IsMenu = true;
							_IsEddSpecified = true;
							_IsKnown = true;
						}
						else if (pluginStyle.IsBaseStyleCollection)
						{
							_IsCollection = true;
							// The collection base style is the one plugin case that remains not
							// EDD-specified, matching the plain COLLECTION branch.
							_IsEddSpecified = false;
							_IsKnown = true;
						}
					}
					catch (Exception ex)
					{
						Log.Error(this, "Failed to parse Plugin STYLE string.", ex);
					}
				}
			}
		}

		/// <summary>
		/// <para>Indicates whether the style is known (whether the provided raw style a known style). A known style will be defined by EDD or be a plugin.</para>
		/// </summary>
		public bool IsKnown { get { return _IsKnown; } }

		/// <summary>
		/// <para>Indicates whether the style is one which has been defined by the EDD.</para>
		/// </summary>
		public bool IsEddSpecified { get { return _IsEddSpecified; } }

		/// <summary>
		/// <para>Indicates whether the style forms an empty container.</para>
		/// </summary>
		public bool IsEmpty { get { return _IsEmpty; } }

		/// <summary>
		/// <para>Indicates whether the style is a DIALOG.</para>
		/// </summary>
		public bool IsDialog { get { return _IsDialog; } }

		/// <summary>
		/// <para>Indicates whether the style is a WINDOW.</para>
		/// </summary>
		public bool IsWindow { get { return _IsWindow; } }

		/// <summary>
		/// <para>Indicates whether the style is a PAGE.</para>
		/// </summary>
		public bool IsPage { get { return _IsPage; } }

		/// <summary>
		/// <para>Indicates whether the style is a GROUP.</para>
		/// </summary>
		public bool IsGroup { get { return _IsGroup; } }

		/// <summary>
		/// <para>Indicates whether the style is a MENU.</para>
		/// </summary>
		public bool IsMenu { get { return _IsMenu; } }

		/// <summary>
		/// <para>Indicates whether the style is a TABLE.</para>
		/// </summary>
		public bool IsTable { get { return _IsTable; } }

		/// <summary>
		/// <para>Indicates whether the style is a PLUGIN.</para>
		/// </summary>
		public bool IsPlugin { get { return _IsPlugin; } }

		/// <summary>
		/// <para>Indicates whether the style is a COLLECTION.</para>
		/// </summary>
		public bool IsCollection { get { return _IsCollection; } }

		/// <summary>
		/// <para>Indicates whether the style is a SEQUENCETABLE.</para>
		/// </summary>
		public bool IsWizard { get { return _IsWizard; } }

		/// <summary>
		/// <para>Indicates whether the style is a NAMUR_STATUS.</para>
		/// </summary>
		public bool IsNamur { get { return _IsNamur; } }
		
		/// <summary>
		/// <para>Indicates whether the style is a IDENTIFICATION_AREA_LEFT_IMAGE.</para>
		/// </summary>
		public bool IsIdentificationAreaLeftImage { get { return _IsIdentificationAreaLeftImage; } }

		/// <summary>
		/// <para>Indicates whether the style is a IDENTIFICATION_AREA_RIGHT_IMAGE.</para>
		/// </summary>
		public bool IsIdentificationAreaRightImage { get { return _IsIdentificationAreaRightImage; } }

		/// <summary>
		/// <para>Indicates whether the style is a IDENTIFICATION_AREA_PARAMETERS.</para>
		/// </summary>
		public bool IsIdentificationAreaParameters { get { return _IsIdentificationAreaParameters; } }

		#endregion

		/// <summary>
		/// <para>Get the top-level plugin style.</para>
		/// </summary>
		/// <returns>
		/// <para>A top-level plugin style.</para>
		/// </returns>
		public TopLevelObjectStyle GetPluginStyle()
		{
			return _PluginStyle;
		}
	}
}
