#region Using Directives

using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

using CoDIA.Infrastructure.DesignByContract;

#endregion Using Directives

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// <para>Provides a container for an EDD variable type.</para>
	/// </summary>
	public class EddVariableType : IEddVariableType, IComparable
	{
		#region Static member data

		/// <summary>
		/// <para>An 'Unknown' instance.</para>
		/// </summary>
		public static readonly EddVariableType Unknown = new EddVariableType(EddVariableTypeCode.Unknown, string.Empty,  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'Double' instance.</para>
		/// </summary>
		public static readonly EddVariableType Double = new EddVariableType(EddVariableTypeCode.Double, "DOUBLE",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'Float' instance.</para>
		/// </summary>
		public static readonly EddVariableType Float = new EddVariableType(EddVariableTypeCode.Float, "FLOAT",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>An 'Index' instance.</para>
		/// </summary>
		public static readonly EddVariableType Index = new EddVariableType(EddVariableTypeCode.Index, "INDEX",  EddRangeInterval.Empty);
		/// <summary>
		///  <para>An 'Integer8' instance.</para>
		/// </summary>
		public static readonly EddVariableType Integer8 = new EddVariableType(EddVariableTypeCode.Integer, "INTEGER",new EddRangeInterval(sbyte.MinValue, sbyte.MaxValue));
		/// <summary>
		///  <para>An 'Integer16' instance.</para>
		/// </summary>
		public static readonly EddVariableType Integer16 = new EddVariableType(EddVariableTypeCode.Integer, "INTEGER", new EddRangeInterval(short.MinValue, short.MaxValue));
		/// <summary>
		/// <para>An 'Integer24' instance.</para>
		/// </summary>
		public static readonly EddVariableType Integer24 = new EddVariableType(EddVariableTypeCode.Integer, "INTEGER", new EddRangeInterval(Convert.ToInt32(-8388608), Convert.ToInt32(8388607)));
		/// <summary>
		/// <para>An 'Integer32' instance.</para>
		/// </summary>
		public static readonly EddVariableType Integer32 = new EddVariableType(EddVariableTypeCode.Integer, "INTEGER", new EddRangeInterval(int.MinValue, int.MaxValue));
		/// <summary>
		/// <para>An 'Integer64' instance.</para>
		/// </summary>
		public static readonly EddVariableType Integer64 = new EddVariableType(EddVariableTypeCode.Integer, "INTEGER", new EddRangeInterval(long.MinValue, long.MaxValue));
		/// <summary>
		/// <para>An 'UnsignedInteger8' instance.</para>
		/// </summary>
		public static readonly EddVariableType UnsignedInteger8 = new EddVariableType(EddVariableTypeCode.UnsignedInteger, "UNSIGNED_INTEGER", new EddRangeInterval((byte)0, byte.MaxValue));
		/// <summary>
		/// <para>An 'UnsignedInteger16' instance.</para>
		/// </summary>
		public static readonly EddVariableType UnsignedInteger16 = new EddVariableType(EddVariableTypeCode.UnsignedInteger, "UNSIGNED_INTEGER", new EddRangeInterval((ushort)0, ushort.MaxValue));
		/// <summary>
		/// <para>An 'UnsignedInteger24' instance.</para>
		/// </summary>
		public static readonly EddVariableType UnsignedInteger24 = new EddVariableType(EddVariableTypeCode.UnsignedInteger, "UNSIGNED_INTEGER", new EddRangeInterval(UInt32.MinValue, Convert.ToUInt32(16777215)));
		/// <summary>
		/// <para>An 'UnsignedInteger32' instance.</para>
		/// </summary>
		public static readonly EddVariableType UnsignedInteger32 = new EddVariableType(EddVariableTypeCode.UnsignedInteger, "UNSIGNED_INTEGER", new EddRangeInterval(uint.MinValue, uint.MaxValue));
		/// <summary>
		/// <para>An 'UnsignedInteger64' instance.</para>
		/// </summary>
		public static readonly EddVariableType UnsignedInteger64 = new EddVariableType(EddVariableTypeCode.UnsignedInteger, "UNSIGNED_INTEGER", new EddRangeInterval(ulong.MinValue, ulong.MaxValue));
		/// <summary>
		/// <para>An 'Enumerated8' instance.</para>
		/// </summary>
		public static readonly EddVariableType Enumerated8 = new EddVariableType(EddVariableTypeCode.Enumerated, "ENUMERATED", new EddRangeInterval((byte)0, byte.MaxValue));
		/// <summary>
		/// <para>An 'Enumerated16' instance.</para>
		/// </summary>
		public static readonly EddVariableType Enumerated16 = new EddVariableType(EddVariableTypeCode.Enumerated, "ENUMERATED", new EddRangeInterval((ushort)0, ushort.MaxValue));
		/// <summary>
		/// <para>An 'Enumerated24' instance.</para>
		/// </summary>
		public static readonly EddVariableType Enumerated24 = new EddVariableType(EddVariableTypeCode.Enumerated, "ENUMERATED", new EddRangeInterval(UInt32.MinValue, Convert.ToUInt32(16777215)));
		/// <summary>
		/// <para>An 'Enumerated32' instance.</para>
		/// </summary>
		public static readonly EddVariableType Enumerated32 = new EddVariableType(EddVariableTypeCode.Enumerated, "ENUMERATED", new EddRangeInterval(uint.MinValue, uint.MaxValue));
		/// <summary>
		/// <para>A 'BitEnumerated8' instance.</para>
		/// </summary>
		public static readonly EddVariableType BitEnumerated8 = new EddVariableType(EddVariableTypeCode.BitEnumerated, "BIT_ENUMERATED", new EddRangeInterval((byte)0, byte.MaxValue));
		/// <summary>
		/// <para>A 'BitEnumerated16' instance.</para>
		/// </summary>
		public static readonly EddVariableType BitEnumerated16 = new EddVariableType(EddVariableTypeCode.BitEnumerated, "BIT_ENUMERATED", new EddRangeInterval((ushort)0, ushort.MaxValue));
		/// <summary>
		/// <para>A 'BitEnumerated24' instance.</para>
		/// </summary>
		public static readonly EddVariableType BitEnumerated24 = new EddVariableType(EddVariableTypeCode.BitEnumerated, "BIT_ENUMERATED", new EddRangeInterval(UInt32.MinValue, Convert.ToUInt32(16777215)));
		/// <summary>
		/// <para>A 'BitEnumerated32' instance.</para>
		/// </summary>
		public static readonly EddVariableType BitEnumerated32 = new EddVariableType(EddVariableTypeCode.BitEnumerated, "BIT_ENUMERATED", new EddRangeInterval(uint.MinValue, uint.MaxValue));
		/// <summary>
		/// <para>A 'Date' instance.</para>
		/// </summary>
		public static readonly EddVariableType Date = new EddVariableType(EddVariableTypeCode.Date, "DATE", new EddRangeInterval(new DateTime(1900, 1, 1), new DateTime(2155, 12, 31)));
		/// <summary>
		/// <para>A 'DateTimeCurrent' instance.</para>
		/// </summary>
		public static readonly EddVariableType DateTimeCurrent = new EddVariableType(EddVariableTypeCode.DateTime, "DATE_AND_TIME", new EddRangeInterval(new DateTime(2000, 1, 1, 0, 0, 0, 0), new DateTime(2099, 12, 31, 23, 59, 59, 999)));
		/// <summary>
		/// <para>A 'DateTimeDefault' instance.</para>
		/// </summary>
		public static readonly EddVariableType DateTimeDefault = new EddVariableType(EddVariableTypeCode.DateTime, "DATE_AND_TIME", new EddRangeInterval(new DateTime(1900, 1, 1, 0, 0, 0, 0), new DateTime(2155, 12, 31, 23, 59, 59, 999)));
		/// <summary>
		/// <para>A 'Time' instance.</para>
		/// </summary>
		public static readonly EddVariableType Time = new EddVariableType(EddVariableTypeCode.Time, "TIME", new EddRangeInterval(new DateTime(1984, 1, 1, 0, 0, 0, 0), new DateTime(2163, 6, 9, 2, 33, 55, 455)));
		/// <summary>
		/// <para>A 'Duration' instance.</para>
		/// </summary>
		public static readonly EddVariableType Duration = new EddVariableType(EddVariableTypeCode.Duration, "DURATION", new EddRangeInterval(new TimeSpan(0), new TimeSpan(65538, 2, 33, 55, 455)));
		/// <summary>
		/// <para>A 'TimeValue' instance.</para>
		/// </summary>
		public static readonly EddVariableType TimeValue = new EddVariableType(EddVariableTypeCode.TimeValue, "TIME_VALUE", new EddRangeInterval(long.MinValue, long.MaxValue));
		/// <summary>
		/// <para>A 'BitString' instance.</para>
		/// </summary>
		public static readonly EddVariableType BitString = new EddVariableType(EddVariableTypeCode.Bitstring, "BITSTRING",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'String' instance.</para>
		/// </summary>
		public static readonly EddVariableType String = new EddVariableType(EddVariableTypeCode.String, string.Empty,  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'EucString' instance.</para>
		/// </summary>
		public static readonly EddVariableType EucString = new EddVariableType(EddVariableTypeCode.String, "EUC",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'AsciiString' instance.</para>
		/// </summary>
		public static readonly EddVariableType AsciiString = new EddVariableType(EddVariableTypeCode.String, "ASCII",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'PackedAsciiString' instance.</para>
		/// </summary>
		public static readonly EddVariableType PackedAsciiString = new EddVariableType(EddVariableTypeCode.String, "PACKED_ASCII",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'VisibleString' instance.</para>
		/// </summary>
		public static readonly EddVariableType VisibleString = new EddVariableType(EddVariableTypeCode.String, "VISIBLE",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'OctetString' instance.</para>
		/// </summary>
		public static readonly EddVariableType OctetString = new EddVariableType(EddVariableTypeCode.String, "OCTET",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'PasswordString' instance.</para>
		/// </summary>
		public static readonly EddVariableType PasswordString = new EddVariableType(EddVariableTypeCode.Password, "PASSWORD",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'ScaledInteger' instance.</para>
		/// </summary>
		public static readonly EddVariableType ScaledInteger = new EddVariableType(EddVariableTypeCode.ScaledInteger, "INTEGER",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'ScaledUnsignedInteger' instance.</para>
		/// </summary>
		public static readonly EddVariableType ScaledUnsignedInteger = new EddVariableType(EddVariableTypeCode.ScaledUnsignedInteger, "UNSIGNED_INTEGER",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'kFloat64' instance.</para>
		/// </summary>
		public static readonly EddVariableType KFloat64 = new EddVariableType(EddVariableTypeCode.KFloat64, "FLOAT",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'KFloat32' instance.</para>
		/// </summary>
		public static readonly EddVariableType KFloat32 = new EddVariableType(EddVariableTypeCode.KFloat32, "FLOAT",  EddRangeInterval.Empty);
		/// <summary>
		/// <para>A 'IP4Address' instance.</para>
		/// </summary>
		public static readonly EddVariableType IP4Address = new EddVariableType(EddVariableTypeCode.IP4Address, string.Empty,  EddRangeInterval.Empty);

		#endregion

		#region Private member data

		/// <summary>
		/// All fields except _NativeTypeCode are readonly. None of them is changed after
		/// construction in the code shown, so instances behave as immutable values.
		/// </summary>
		private readonly EddVariableTypeCode _TypeCode;
		private readonly IEddRangeInterval _TypeRange;
		private readonly bool _ScalingFactorEnabled;
		private readonly double _ScalingFactor;
		private string _NativeTypeCode; //the varible type as read from TELRALOR

		#endregion

		#region EDDVariableType + property accessors

		/// <summary>
		/// <para>Constructor.</para>
		/// </summary>
		/// <param name="typeCode">
		/// <para>The variable type code.</para>
		/// </param>
		/// <param name="nativeTypeCode">
		/// <para>The variable type code native to the device's type. For example,
		/// the type code could be "DOUBLE".</para>
		/// </param>
		/// <param name="typeRange">
		/// <para>The variable type range.</para>
		/// </param>
		public EddVariableType(EddVariableTypeCode typeCode, string nativeTypeCode, IEddRangeInterval typeRange)
			: this(typeCode, nativeTypeCode, typeRange, 1.0, false)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="typeCode">The variable type code.</param>
		/// <param name="nativeTypeCode">The variable type code native to the device's type.</param>
		/// <param name="typeRange">The variable type range.</param>
		/// <param name="scalingFactor">The variable type scaling factor.</param>
		/// <param name="scalingFactorEnabled">Whether the scaling factor is enabled.</param>
		public EddVariableType(EddVariableTypeCode typeCode, string nativeTypeCode, IEddRangeInterval typeRange, double scalingFactor, bool scalingFactorEnabled )
		{
			// The range must not be null, because CompareTo casts it to IComparable and
			// GetHashCode calls it unconditionally.
			DbC.RequireParameterNotNull(this, typeRange);
			_TypeCode = typeCode;
			_TypeRange = typeRange;
			_ScalingFactor = scalingFactor;
			_ScalingFactorEnabled = scalingFactorEnabled;
			_NativeTypeCode = nativeTypeCode;
		}

		/// <summary>
		/// <para>Returns the variable type code.</para>
		/// </summary>
		public EddVariableTypeCode TypeCode { get { return _TypeCode; } }

		/// <summary>
		/// <para>Returns the variable type range.</para>
		/// </summary>
		public IEddRangeInterval TypeRange { get { return _TypeRange; } }

		/// <summary>
		/// <para>Returns the variable type scaling factor.</para>
		/// </summary>
		public double ScalingFactor { get { return _ScalingFactor; } }

		/// <summary>
		/// <para>Returns whether the variable type has scaling factor enabled.</para>
		/// </summary>
		public bool ScalingFactorEnabled { get { return _ScalingFactorEnabled; } }

		/// <summary>
		/// <para>Returns the variable type code in the context of its native protocol, e.g. TELRALOR.</para>
		/// </summary>
		public string NativeTypeCode { get { return _NativeTypeCode; } }

		#endregion

		#region IComparable implementation

		/// <summary>
		/// <para>Compares the current EddVariableType instance with another EddVariableType instance in the same instance of an array and returns an integer that indicates whether the current EddVariableType instance precedes, follows, or occurs in the same poition in the sort order as the other EddVariableType instance.</para>
		/// </summary>
		/// <param name="obj">
		/// <para>Another EddVariableType instance.</para>
		/// </param>
		/// <returns>
		/// <para>A 32-bit signed integer that indicates the sort order of the two EddVariableType instances.</para>
		/// </returns>
		/// <remarks>
		/// <para>Type EddVariableType implements the IComparable interface. The base implementation does little more than call CompareTo for each of the subordinate interface members. Derived types can provide a much richer implementation if so desired.</para>
		/// </remarks>
		public virtual int CompareTo(object obj)
		{
			int equality = 0;
			// A null argument sorts before this instance.
			if(obj == null)
			{
				equality = 1;
			}
			else
			{
				// Any IEddVariableType is accepted. The other instance must therefore expose a
				// non-null range and native code, or the later comparisons can fail.
				if (!(obj is IEddVariableType))
				{
					throw new ArgumentException("The 'obj' argument must be of type 'IEddVariableType'.");
				}
				IEddVariableType otherEddVariableType = (IEddVariableType)obj;
				// The sort keys are applied in order: type code, scaling factor, scaling flag,
				// range, then native code. A change in this order changes the sort results.
				equality = this.TypeCode.CompareTo(otherEddVariableType.TypeCode);
				if (equality == 0)
				{
					equality = this.ScalingFactor.CompareTo(otherEddVariableType.ScalingFactor);
					if (equality == 0)
					{
						equality = this.ScalingFactorEnabled.CompareTo(otherEddVariableType.ScalingFactorEnabled);
						if (equality == 0)
						{
							// This cast throws InvalidCastException if the range implementation
							// does not implement IComparable.
							equality = ((IComparable)this.TypeRange).CompareTo(otherEddVariableType.TypeRange);
							if (equality == 0)
							{
								// The native code is compared with the culture-sensitive string
								// CompareTo. A null NativeTypeCode on this instance throws
								// NullReferenceException here.
								equality = this.NativeTypeCode.CompareTo(otherEddVariableType.NativeTypeCode);
							}
						}
					}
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
		/// <para>Another EddVariableType instance to be compared.</para>
		/// </param>
		/// <returns>
		/// <para>True if the two instances are same or equal; false otherwise.</para>
		/// </returns>
		public override bool Equals(object obj)
		{
			bool result = false;
			if (obj is IEddVariableType)
			{
				// Equality is defined by CompareTo, so two instances are equal only when all five
				// keys, including the native code, compare equal.
				result = (CompareTo(obj) == 0);
			}
			return result;
		}

		/// <summary>
		/// <para>Provides the hash code for the instance.</para>
		/// </summary>
		/// <returns>
		/// <para>The hash code.</para>
		/// </returns>
		public override int GetHashCode()
		{
			// The native code is left out of the hash. Instances that differ only there, such as
			// String and AsciiString, collide but are still correct for hashing because the hash
			// uses a subset of the equality keys.
			int hashCode = TypeCode.GetHashCode() ^ TypeRange.GetHashCode() ^ ScalingFactor.GetHashCode() ^ ScalingFactorEnabled.GetHashCode();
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
			 string value = string.Format("TypeCode = {0}, TypeRange = {1}, ScalingFactor = {2}", TypeCode, TypeRange, ScalingFactor);
			 return value;
		}
		#endregion
	}
}
