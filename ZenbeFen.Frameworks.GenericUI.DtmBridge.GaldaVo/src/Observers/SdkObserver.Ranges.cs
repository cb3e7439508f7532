/*
 * Turns the raw value of a ranges attribute into an array of EddRangeInterval. It stores that
 * array in the method arguments only when it differs from the cached one. It accepts either a
 * two-dimensional array of rows or a flat array of alternating bounds. Any exception in the block
 * goes to DbC.Fail, and the cached value is left in place.
 */
using System;
using System.Collections;

using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
    public partial class SdkObserver
    {
        /// <summary>
        /// Native value to range interval array parser: a 2-dimensional array of (min, max) rows,
        /// or a flat array of min, max pairs.
        /// </summary>
        private void ParseNativeValueToEddRangeIntervalArray(ParseNativeValueMethodArgs arguments)
        {
            // A null native value leaves arguments.Value unchanged.
            if (arguments.NativeValue != null)
            {
                try
                {
                    DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");
                    Array nativeValue = (Array)arguments.NativeValue;
                    ArrayList convertedList = new ArrayList();
                    if (nativeValue.Rank == 2)
                    {
                        for (int row = nativeValue.GetLowerBound(0); row <= nativeValue.GetUpperBound(0); ++row)
                        {
                            // Each row gives one interval from its first two columns; any further
                            // columns are ignored.
                            convertedList.Add(new EddRangeInterval(nativeValue.GetValue(row, nativeValue.GetLowerBound(1)), nativeValue.GetValue(row, nativeValue.GetLowerBound(1) + 1)));
                        }
                    }
                    else
                    {
                        // The loop stops before the upper bound, so only complete pairs are read.
                        // Five items at indexes 0 to 4 give the pairs 0,1 and 2,3, and the last
                        // item is dropped.
                        for (int index = nativeValue.GetLowerBound(0); index < nativeValue.GetUpperBound(0); index += 2)
                        {
                            convertedList.Add(new EddRangeInterval(nativeValue.GetValue(index), nativeValue.GetValue(index + 1)));
                        }
                    }
                    IEddRangeInterval[] converted = (IEddRangeInterval[])convertedList.ToArray(typeof(IEddRangeInterval));
                    IEddRangeInterval[] cached = (IEddRangeInterval[])arguments.Value;
                    // A result with the same count and equal intervals in the same order leaves
                    // the cached array instance untouched.
                    bool changed = cached == null || cached.Length != converted.Length;
                    for (int index = 0; !changed && index < converted.Length; ++index)
                    {
                        changed = cached[index].CompareTo(converted[index]) != 0;
                    }
                    if (changed)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse ranges attribute value.", ex);
                }
            }
        }
    }
}
