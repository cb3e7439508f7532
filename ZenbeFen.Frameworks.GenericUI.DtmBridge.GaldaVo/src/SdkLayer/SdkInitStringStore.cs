/*
 * Splits an init string of the form key=value|key=value into a StringDictionary, which compares
 * keys case-insensitively. A doubled '||' stands for a literal pipe inside a value. Parsing
 * happens once, in the constructor. Lookups afterwards are read-only.
 */
using System;
using System.Collections.Specialized;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	/// <summary>
	/// This class describes a DtmBridge initialization string storage.
	/// </summary>
	public sealed class SdkInitStringStore
	{
		#region Variables

		private readonly StringDictionary _InitStringDictionary;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the SdkInitStringStore class.
		/// </summary>
		/// <param name="initString">The initialization string.</param>
		public SdkInitStringStore( string initString )
		{
			_InitStringDictionary = new StringDictionary();

			if( !GuiHelper.IsNullOrEmptyString( initString ) )
			{
				ParseInitString( initString );
			}
		}

		#endregion

		#region Methods Block

		public bool ContainsKey( string key )
		{
			return _InitStringDictionary.ContainsKey( key );
		}

		public string GetValue( string key )
		{
			// A missing key yields an empty string, so only ContainsKey tells it apart from an
			// empty value.
			string result = string.Empty;
			if( _InitStringDictionary.ContainsKey( key ) )
			{
				result = _InitStringDictionary[ key ];
			}

			return result;
		}

		private void ParseInitString( string initString )
		{
			try
			{
				string str = initString;

				while( str.Length > 0 )
				{
					int idx = str.IndexOf( '=' );
					// Parsing stops at the first segment with no '=', or with '=' in the first
					// position, and drops the rest.
					if( idx > 0 )
					{
						string key = str.Substring( 0, idx );

						int idxNextPipe;
						bool found = false;
						int curPipe = idx;
						do
						{
							// A doubled '||' collapses to one pipe and the search continues after
							// it. For example "a=x||y|b=2" gives a -> "x|y" and b -> "2".
							idxNextPipe = str.IndexOf( '|', curPipe );
							if( ( ( str.Length ) >= ( idxNextPipe + 2 ) ) && ( str[ idxNextPipe + 1 ] == '|' ) )
							{
								str = str.Remove( idxNextPipe + 1, 1 );
								curPipe = idxNextPipe + 1;
							}
							else
							{
								found = true;
							}
						}
						while( !found );

						string val;
						if( idxNextPipe > 0 )
						{
							val = str.Substring( idx + 1, idxNextPipe - idx - 1 );
							str = str.Substring( idxNextPipe + 1 );
						}
						else
						{
							val = str.Substring( idx + 1 );
							str = "";
						}

						// StringDictionary.Add throws on a duplicate key. The catch then stops
						// parsing, and pairs added earlier stay.
						_InitStringDictionary.Add( key, val );
					}
					else
					{
						str = "";
					}
				}
			}
			catch( Exception exc )
			{
				DbC.Fail( this, "Failed to parse 'initString'.", exc );
			}
		}

		#endregion
	}
}
