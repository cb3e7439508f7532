/*
 * Holds the ordered rows of one legend view and accepts only EddLegendRow values. It keeps two
 * running totals that EddLegendForm uses to size its grid: the deepest indent and the number of
 * multiline rows. Only Add updates the totals, and every AddLegendRow, AddDebugRow and AddIf
 * helper goes through Add. Insert, Remove, the indexer setter and ChangeIndex leave the totals
 * unchanged, and nothing lowers them. The DEBUG-conditional helpers are dropped, along with their
 * argument evaluation, from builds without that symbol.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddLegendRowCollection : CollectionBase
    {
        private int _MaxIndent;
        private int _MultilineRowCount;

        public EddLegendRowCollection()
        {
            _MaxIndent = 0;
            _MultilineRowCount = 0;
        }


		/// <summary>
		/// Called by CollectionBase for values passed through List, such as add, insert, set and
		/// remove. Any other type breaks the contract.
		/// </summary>
		protected override void OnValidate(object value)
		{
			DbC.Require(this, value is EddLegendRow, "The 'value' argument must be of the EddLegendRow type.");
		}


        /// <summary>
        /// Compares by position: the lists are equal when they have the same length and each pair
        /// of rows is Equal, so the same rows in another order are unequal. A null argument is
        /// never equal, and the same instance is equal at once.
        /// </summary>
        public bool EqualsByValue(EddLegendRowCollection collection)
        {
            if (collection == null)
            {
                return false;
            }

            if (ReferenceEquals(this, collection))
            {
                return true;
            }

            if (Count != collection.Count)
            {
                return false;
            }

            IEnumerator thisEnumerator = GetEnumerator();
            IEnumerator collectionEnumerator = collection.GetEnumerator();

            // The counts already match, so both enumerators run out together.
            while (thisEnumerator.MoveNext() && collectionEnumerator.MoveNext())
            {
                EddLegendRow thisItem = (EddLegendRow)thisEnumerator.Current;
                EddLegendRow collectionItem = (EddLegendRow)collectionEnumerator.Current;

                if (!thisItem.Equals(collectionItem))
                {
                    return false;
                }
            }

            return true;
        }


		public int MaxIndent
		{
			get { return _MaxIndent; }
		}

		public int MultilineRowCount
		{
			get { return _MultilineRowCount; }
		}

		public EddLegendRow this[int index]
		{
			get
			{
				DbC.Require(this, index >= 0 && index < List.Count,
					"The 'index' argument is out of range.");
				return (EddLegendRow)List[index];
			}
			set
			{
				DbC.Require(this, index >= 0 && index < List.Count,
					"The 'index' argument is out of range.");
				List[index] = value;
			}
		}

		/// <summary>
		/// Removes the row first, then inserts it into the shortened list, so newIndex is the row's
		/// final position. Example: [A,B,C] with ChangeIndex(0,2) becomes [B,C,A].
		/// </summary>
		public void ChangeIndex(int oldIndex, int newIndex)
		{
			if (oldIndex != newIndex)
			{
				DbC.Require(this, oldIndex >= 0 && oldIndex < List.Count,
					"The 'oldIndex' argument is out of range.");
				DbC.Require(this, newIndex >= 0 && newIndex < List.Count,
					"The 'newIndex' argument is out of range.");

				EddLegendRow itemToMove = this[oldIndex];
				RemoveAt(oldIndex);
				Insert(newIndex, itemToMove);
			}
		}

		public int IndexOf(EddLegendRow value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(EddLegendRow value)
		{
			return List.Contains(value);
		}

		public EddLegendRow[] ToArray()
		{
			return (EddLegendRow[])InnerList.ToArray(typeof(EddLegendRow));
		}

		/// <summary>
		/// MaxIndent keeps the largest indent ever added; for example, indents 0, 2 and 1 give 2.
		/// Each multiline row added, duplicates included, raises MultilineRowCount by one.
		/// </summary>
		public int Add(EddLegendRow value)
		{
            _MaxIndent = Math.Max(_MaxIndent, value.Indent);
            if (value.MultilineDescription)
            {
                _MultilineRowCount++;
            }
			return List.Add(value);
		}

		public void Insert(int index, EddLegendRow value)
		{
			List.Insert(index, value);
		}

		public void Remove(EddLegendRow value)
		{
			List.Remove(value);
		}


		/// <summary>
		/// Because of the Conditional attribute, this returns void and its calls vanish outside
		/// DEBUG builds. That is also why its results cannot be used.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRow(int indent, EddLegendMarker marker, string term, string description)
		{
			Add(new EddLegendRow(indent, marker, term, description, false, false, true));
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRow(int indent, string term, string description)
		{
			Add(new EddLegendRow(indent, EddLegendMarker.Empty, term, description, false, false, true));
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRow()
		{
			Add(EddLegendRow.Empty);
		}

		public int AddLegendRow(int indent, EddLegendMarker marker, string term, string description)
		{
			return Add(new EddLegendRow(indent, marker, term, description, false, false));
		}

		public int AddLegendRow(int indent, string term, string description)
		{
			return Add(new EddLegendRow(indent, EddLegendMarker.Empty, term, description, false, false));
		}

		public int AddLegendRow(int indent, string term, string description, bool boldTerm, bool multilineDescription)
		{
			return Add(new EddLegendRow(indent, EddLegendMarker.Empty, term, description, boldTerm, multilineDescription));
		}

		public int AddLegendRow(int indent, EddLegendMarker marker, string term, string description, bool boldTerm, bool multilineDescription)
		{
			return Add(new EddLegendRow(indent, marker, term, description, boldTerm, multilineDescription));
		}

		/// <summary>
		/// Adds EddLegendRow.Empty, which the form renders as a 15-pixel vertical spacer.
		/// </summary>
		public int AddLegendRow()
		{
			return Add(EddLegendRow.Empty);
		}


		/// <summary>
		/// Returns the new index, or -1 when condition is false and nothing is added.
		/// </summary>
		public int AddIf(bool condition, EddLegendRow value)
		{
			if (condition)
			{
				return Add(value);
			}
			return -1;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRowIf(bool condition, int indent, EddLegendMarker marker, string term, string description)
		{
			AddIf(condition, new EddLegendRow(indent, marker, term, description, false, false, true));
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRowIf(bool condition, int indent, string term, string description)
		{
			AddIf(condition, new EddLegendRow(indent, EddLegendMarker.Empty, term, description, false, false, true));
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public void AddDebugRowIf(bool condition)
		{
			AddIf(condition, EddLegendRow.Empty);
		}

		public int AddLegendRowIf(bool condition, int indent, EddLegendMarker marker, string term, string description)
		{
			return AddIf(condition, new EddLegendRow(indent, marker, term, description, false, false));
		}

		public int AddLegendRowIf(bool condition, int indent, string term, string description)
		{
			return AddIf(condition, new EddLegendRow(indent, EddLegendMarker.Empty, term, description, false, false));
		}

		public int AddLegendRowIf(bool condition, int indent, string term, string description, bool boldTerm, bool multilineDescription)
		{
			return AddIf(condition, new EddLegendRow(indent, EddLegendMarker.Empty, term, description, boldTerm, multilineDescription));
		}

		/// <summary>
		/// The string overloads add the row only when GuiHelper.IsNullOrEmptyString reports
		/// condition as not null or empty.
		/// </summary>
		public int AddLegendRowIf(string condition, int indent, string term, string description)
		{
			return AddIf(!GuiHelper.IsNullOrEmptyString(condition), new EddLegendRow(indent, EddLegendMarker.Empty, term, description, false, false));
		}

		public int AddLegendRowIf(string condition, int indent, string term, string description, bool boldTerm, bool multilineDescription)
		{
			return AddIf(!GuiHelper.IsNullOrEmptyString(condition), new EddLegendRow(indent, EddLegendMarker.Empty, term, description, boldTerm, multilineDescription));
		}

		public int AddLegendRowIf(bool condition)
		{
			return AddIf(condition, EddLegendRow.Empty);
		}
    }


}
