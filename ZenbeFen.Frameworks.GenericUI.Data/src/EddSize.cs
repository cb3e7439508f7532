#region Using Directives

using System;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Core;

using CoDIA.Infrastructure.DesignByContract;

#endregion Using Directives

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// <para>Provides a container for an EDD size.</para>
	/// </summary>
	public sealed class EddSize : IEddSize, IComparable
	{
		#region Static member data

		/// <summary>
		/// <para>A default instance of the class.</para>
		/// </summary>
		public static readonly EddSize Default = new EddSize(EddSizeType.Medium, EddSizeType.Medium);

		#endregion

	
		#region Private member data

		private readonly EddSizeType _Width;
		private readonly EddSizeType _Height;

		/// <summary>
		/// Indexed by the EddSizeType enum's integer value, so the enum members must stay in the
		/// same order as these entries and number at most seven.
		/// </summary>
		private static readonly int[] _EddWidthToPixel = { 200, 300, 400, 550, 600, 700, 800 };
		private static readonly int[] _EddHeightToPixel = { 160, 240, 320, 400, 560, 640, 720 };

		#endregion


		#region ECDescriptor + property accessors

		/// <summary>
		/// <para>Constructor.</para>
		/// </summary>
		/// <param name="width">
		/// <para>The EDD size width.</para>
		/// </param>
		/// <param name="height">
		/// <para>The EDD size height.</para>
		/// </param>
		public EddSize(EddSizeType width, EddSizeType height)
		{
			_Width = width;
			_Height = height;
		}

		/// <summary>
		/// <para>Returns the EDD size width.</para>
		/// </summary>
		public EddSizeType Width { get { return _Width; } }

		/// <summary>
		/// <para>Returns the EDD size height.</para>
		/// </summary>
		public EddSizeType Height { get { return _Height; } }

		/// <summary>
		/// <para>Converts the EDD size instance to a <see cref="System.Drawing.Size"/>.</para>
		/// </summary>
		/// <returns>
		/// <para>The drawing size</para>
		/// </returns>
		public Size ToSize()
		{
			// An enum value outside 0..6 throws IndexOutOfRangeException here, since the cast to
			// int is not range-checked. For example, a width value of 2 maps to 400 pixels and a
			// height value of 2 to 320.
			int width = _EddWidthToPixel[(int)_Width];
			int height = _EddHeightToPixel[(int)_Height];
			return new Size(width, height);
		}

		#endregion

		#region IComparable implementation

		/// <summary>
		/// <para>Compares the current EddSize instance with another EddSize instance in the same instance of an array and returns an integer that indicates whether the current EddSize instance precedes, follows, or occurs in the same poition in the sort order as the other EddSize instance.</para>
		/// </summary>
		/// <param name="obj">
		/// <para>Another EddSize instance.</para>
		/// </param>
		/// <returns>
		/// <para>A 32-bit signed integer that indicates the sort order of the two EddSize instances.</para>
		/// </returns>
		/// <remarks>
		/// <para>Type EddSize implements the IComparable interface. The implementation does little more than call CompareTo for each of the subordinate interface members.</para>
		/// </remarks>
		public int CompareTo(object obj)
		{
			int equality = 0;
			// A null argument sorts before this instance, following the IComparable convention.
			if (obj == null)
			{
				equality = 1;
			}
			else
			{
				// Any IEddSize is accepted, not only EddSize, so sizes from other implementations
				// sort alongside these ones.
				if (!(obj is IEddSize))
				{
					throw new ArgumentException("The 'obj' argument must be of type 'IEddSize'.");
				}
				IEddSize otherEddSize = (IEddSize)obj;
				// Width is the primary sort key and height only breaks ties, so a wider size
				// always sorts after a narrower one whatever the heights.
				equality = this.Width.CompareTo(otherEddSize.Width);
				if (equality == 0)
				{
					equality = this.Height.CompareTo(otherEddSize.Height);
				}
			}
			return equality;
		}

		#endregion

		#region Object implementation

		/// <summary>
		/// <para>Determines sameness or equality between this instance and another.</para>
		/// </summary>
		/// <param name="obj">
		/// <para>Another EddSize instance to be compared.</para>
		/// </param>
		/// <returns>
		/// <para>True if the two instances are same or equal; false otherwise.</para>
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null argument fails this type test, so Equals returns false for null without
			// throwing.
			if (!(obj is IEddSize))
			{
				return false;
			}
			IEddSize otherEddSize = (IEddSize)obj;
			return this.Width == otherEddSize.Width && this.Height == otherEddSize.Height;
		}

		/// <summary>
		/// <para>Provides the hash code for the instance.</para>
		/// </summary>
		/// <returns>
		/// <para>The hash code.</para>
		/// </returns>
		public override int GetHashCode()
		{
			// The XOR is symmetric, so a size and its transpose share a hash code; this only
			// affects hash distribution, not correctness.
			int hashCode = this.Width.GetHashCode() ^ this.Height.GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// <para>Provides the string representation of the instance.</para>
		/// </summary>
		/// <returns>
		/// <para>The string representation.</para>
		/// </returns>
		public override string ToString()
		{
			string value = string.Format("Width = {0}, Height = {1}", this.Width, this.Height);
			return value;
		}

		#endregion

	}
}
