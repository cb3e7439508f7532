/*
 * Provides static helpers shared across the device driver: fixed module and progress-text strings,
 * copying managed strings into native string objects, and deciding by TLO kind whether an item is
 * shown in menus or may supply image links. The copy helpers place the text in temporary unmanaged
 * memory, hand it to the native assign call, and then free that memory. The two kind checks are
 * independent lookups over the same integer values.
 */
using System;
using System.Runtime.InteropServices;

using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    public class CDefinitions
    {
        public static string _sstrModuleId = "Device Driver";

        /// <summary>
        /// These texts keep the bracketed form of keys passed to Dict elsewhere in the driver.
        /// </summary>
        public static string _sstrProgressBarReadingCriticalParameters = "[Reading-Basic-Parameters]";
        public static string _sstrProgressBarCalculatingParameters = "[Calculating-Parameters]";
        public static string _sstrProgressBarPrinting = "[Collecting-Print-Data]";

        /// <summary>
        /// serialization and memory allocation helper methods
        /// </summary>
        public unsafe static void MarshalString(string s, std.j* os)
        {
            // Declared outside the try block so the finally block can free whatever was allocated.
            sbyte* datablock = null;
            try
            {
                // Produces an ANSI copy, so characters outside the current ANSI code page do not
                // survive the round trip.
                System.IntPtr dataptr = Marshal.StringToHGlobalAnsi(s);
                datablock = (sbyte*)dataptr.ToPointer();
                Module.AssignString(os, datablock);
            }
            finally
            {
                // If the allocation threw, datablock is still null, and freeing a zero pointer
                // does nothing.
                IntPtr dataptr = new System.IntPtr(datablock);
                Marshal.FreeHGlobal(dataptr);
            }
        }
        /// <summary>
        /// The text of a tokenized wide string; the interpreter's wide strings hold Unicode text.
        /// </summary>
        public unsafe static string ConvertTokenizedStringToUnicode(std.ar* value)
        {
            // The returned managed string is a separate copy of the native characters.
            return new string(Module.GetWideStringChars(value));
        }
        public unsafe static void MarshalStringW(string s, std.ar* os)
        {
            char* datablock = null;
            try
            {
                // Produces a UTF-16 copy, which keeps every character of the managed string.
                System.IntPtr dataptr = Marshal.StringToHGlobalUni(s);
                datablock = (char*)dataptr.ToPointer();
                Module.AssignWideString(os, datablock);
            }
            finally
            {
                IntPtr dataptr = new System.IntPtr(datablock);
                Marshal.FreeHGlobal(dataptr);
            }
        }
        /// <summary>
        /// Gibt true, falls die uebergebenen eTLOKind sinnvoll im Menue dargestellt und auf ButtonClicked reagieren soll.
        /// </summary>
        /// <param name="enKind"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsValidMenuItemKind(Types.eTLOKind enKind)
        {
            bool bMemberOf_eTLOKind = false;

            // Switches on the integer value so that values outside the enum also reach the default
            // branch.
            switch ((int)enKind)
            {
                // These kinds return false.
                case 0:
                case 4:
                case 5:
                case 8:
                case 9:
                case 18:
                case 19:
                case 20:
                    break;
                case 1:
                case 2:
                case 3:
                case 6:
                case 7:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    bMemberOf_eTLOKind = true;
                    break;
                default:
                    // An unknown kind raises an assertion but still returns false instead of
                    // throwing.
                    CAssertion.Assert(false, string.Format("Unknown DeviceDriver eTLOKind value: {0}. Leave it as non-valid Menu item.", enKind));
                    break;
            }

            return bMemberOf_eTLOKind;
        }

        /// <summary>
        /// Gibt true, falls das übergebenen eTLOKind verwendet werden darf, um eine Image-Linkattribute lesen zu können.
        /// </summary>
        /// <param name="enKind"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsValidImageLinkKind(Types.eTLOKind enKind)
        {
            bool bMemberOf_eTLOKind = false;

            // Only kinds 2, 3 and 13 return true. For example, kind 13 is valid here and as a menu
            // item, while kind 1 is valid only as a menu item.
            switch ((int)enKind)
            {
                case 0:
                case 1:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    break;
                case 2:
                case 3:
                case 13:
                    bMemberOf_eTLOKind = true;
                    break;
                default:
                    // As in the menu check, an unknown kind asserts and is treated as not valid.
                    CAssertion.Assert(false, string.Format("Unknown DeviceDriver eTLOKind value: {0}. Leave it as non-valid Image Link item.", enKind));
                    break;
            }

            return bMemberOf_eTLOKind;
        }
    }
}
