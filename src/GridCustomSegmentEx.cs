/*
 * Wraps a custom grid segment and packs its settings into one integer attribute as bit fields:
 * group id in bits 0 to 6, index in bits 7 to 19, main-segment flag in bit 21, X-axis flag in bit
 * 22 and extension type in bits 23 to 26. Each property reads the integer through AttributeValue.
 * It then either decodes its field with GetValueInPosition or edits it with SetValueInPosition and
 * writes the whole integer back. Copy duplicates the curve and the packed value. ExtendTypeMatched
 * tests the stored extension against a requested side.
 */
using System;

using Autodesk.AutoCAD.Geometry;

using Autodesk.Aec.DatabaseServices;



namespace Autodesk.Aec.ColumnGridEx
{
	public class GridCustomSegmentEx
	{

		public GridCustomSegmentEx()
		{
			// A new segment gets a fresh attribute and the default fields; the wrapping
			// constructor keeps an existing value.
			m_segment = new GridCustomSegment();

			m_segment.Attribute = new AttributeUInt32();

			initializeDefaultAttributes();
		}

		public GridCustomSegmentEx(GridCustomSegment segment)
		{
			m_segment = segment;

			// A missing attribute, or one of another type, is replaced so the AttributeUInt32 cast
			// in AttributeValue finds the expected type.
			if (m_segment.Attribute == null || m_segment.Attribute.GetType() != typeof(AttributeUInt32))
			{
				m_segment.Attribute = new AttributeUInt32();
			}
		}

		public GridCustomSegmentEx Copy()
		{
			GridCustomSegment oldSegment = this.Segment;

			GridCustomSegment newSegment = null;

			// Line and circular-arc curves are rebuilt with the same geometry, and arcs keep their
			// direction.
			Type type = oldSegment.Curve.GetType();

			if (type == typeof(LineSegment2d))
			{
				LineSegment2d lineSegment = new LineSegment2d(oldSegment.StartPoint, oldSegment.EndPoint);

				newSegment = new GridCustomSegment(lineSegment);
			}
			else if (type == typeof(CircularArc2d))
			{
				CircularArc2d arc = oldSegment.Curve as CircularArc2d;

				CircularArc2d newArc = new CircularArc2d(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle, arc.ReferenceVector, arc.IsClockWise);

				newSegment = new GridCustomSegment(newArc);
			}

			GridCustomSegmentEx segment = new GridCustomSegmentEx(newSegment);

			// Copying the packed integer carries every field across in one write.
			segment.AttributeValue = AttributeValue;

			return segment;
		}

		private void initializeDefaultAttributes()
		{
			ExtendType = TypeOfExtension.LeftRight;

			// The default group id fits the 7-bit field, whose maximum is 127.
			GroupId = 50;

			Index = 0;

			IsMainSegment = true;

			IsXAxis = true;
		}

		static AttributeUInt32 s_uint32Attribute = new AttributeUInt32(0);

		int AttributeValue
		{
			get
			{
				AttributeUInt32 att32 = Segment.Attribute as AttributeUInt32;

				return att32.AttributeNumber;
			}

			set
			{
				AttributeUInt32 att32 = Segment.Attribute as AttributeUInt32;

				// Returning on an equal value avoids the write-enable assertion when nothing
				// changes.
				if (att32.AttributeNumber == value)
				{
					return;
				}

				AecColumnGridExUtilities.AssertParentWriteEnabled(Segment, true, true);

				att32.AttributeNumber = value;
			}
		}

		GridCustomSegment m_segment;

		public GridCustomSegment Segment
		{
			get
			{
				return m_segment;
			}

			set
			{
				m_segment = value;
			}
		}

		public bool IsXAxis
		{
			get
			{
				int xAxis = GetValueInPosition(AttributeValue, 22, 1);

				if (xAxis == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			set
			{
				int valueToSet;

				valueToSet = (value) ? 1 : 0;

				int att = SetValueInPosition(AttributeValue, 22, 1, valueToSet);

				AttributeValue = att;
			}
		}

		public bool IsYAxis
		{
			get
			{
				return !IsXAxis;
			}
			set
			{
				// IsYAxis has no storage of its own; it flips bit 22 through IsXAxis.
				if (value == IsYAxis)
				{
					return;
				}
				IsXAxis = !value;
			}
		}

		public int GroupId
		{
			get
			{
				int groupID = GetValueInPosition(AttributeValue, 0, 7);

				return groupID;
			}
			set
			{
				AttributeValue = SetValueInPosition(AttributeValue, 0, 7, value);
			}
		}

		public int Index
		{
			get
			{
				int index = GetValueInPosition(AttributeValue, 7, 13);

				return index;
			}
			set
			{
				// Example: setting Index to 5 on a zero value adds 5 * 2^7 = 640; reading divides
				// 640 by 128 and takes the remainder modulo 2^13, giving 5.
				AttributeValue = SetValueInPosition(AttributeValue, 7, 13, value);
			}
		}

		public bool IsMainSegment
		{
			get
			{
				int mainIndex = GetValueInPosition(AttributeValue, 21, 1);
				if (mainIndex == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set
			{
				int valueToSet;
				valueToSet = (value) ? 1 : 0;
				AttributeValue = SetValueInPosition(AttributeValue, 21, 1, valueToSet);
			}
		}

		public TypeOfExtension ExtendType
		{
			get
			{
				int type = GetValueInPosition(AttributeValue, 23, 4);

				return (TypeOfExtension)type;
			}
			set
			{
				int type = (int)value;

				// The field has 4 bits, so SetValueInPosition clamps enum values above 15 to 15.
				AttributeValue = SetValueInPosition(AttributeValue, 23, 4, type);
			}
		}


		// 设置从0开始计的第（startDigit +1）位开始连续sizeOfDigit位数的数值
		internal static int SetValueInPosition(int valueToSet, int startDigit, int sizeOfDigit, int inputValue)
		{
			// 输入合法性检验：
			if (inputValue > Math.Pow(2, sizeOfDigit) - 1)
			{
				inputValue = Convert.ToInt32(Math.Pow(2, sizeOfDigit) - 1);// 无效输入值，使用最大值。
			}

			// The old field is read and subtracted at its place value before the new one is added,
			// leaving the other fields untouched. Example: GroupId 200 is clamped to 127 because
			// the field has 7 bits.
			int preValue = GetValueInPosition(valueToSet, startDigit, sizeOfDigit);

			valueToSet = valueToSet - preValue * Convert.ToInt32(Math.Pow(2, startDigit));

			valueToSet += inputValue * Convert.ToInt32(Math.Pow(2, startDigit));

			return valueToSet;
		}

		// 计算从0开始计的第（startDigit +1）开始连续sizeOfDigit位数的数值
		internal static int GetValueInPosition(
			int valueToGet, int startDigit, int sizeOfDigit)
		{
			// Dividing by 2^startDigit drops the lower fields, and the remainder modulo
			// 2^sizeOfDigit drops the higher ones.
			int divisor = Convert.ToInt32(Math.Pow(2, startDigit));
			int modulus = Convert.ToInt32(Math.Pow(2, sizeOfDigit));

			int t = valueToGet / divisor;
			t = t % modulus;

			return t;
		}

		public void CopyAttributesFrom(GridCustomSegmentEx segmentex)
		{
			AttributeValue = segmentex.AttributeValue;
		}

		public bool ExtendTypeMatched(TypeOfExtension gridExtendTypeConfig)
		{
			TypeOfExtension extend = this.ExtendType;

			// Arc and Axes count as both sides along the segment's own axis: LeftRight for an X
			// axis, UpperDown otherwise.
			if (extend == TypeOfExtension.Arc || extend == TypeOfExtension.Axes)
			{
				// 内置的偏移沿轴线方向判断
				if (this.IsXAxis)
				{
					// 沿X方向的轴线
					extend = TypeOfExtension.LeftRight;
				}
				else
				{
					extend = TypeOfExtension.UpperDown;
				}
			}

			// Example: a LeftRight segment matches Left and Right but not Upper; a requested type
			// other than the four sides returns false.
			if (gridExtendTypeConfig == TypeOfExtension.Left)
			{
				if (extend == TypeOfExtension.Left || extend == TypeOfExtension.LeftRight)
				{
					return true;
				}
				return false;
			}

			if (gridExtendTypeConfig == TypeOfExtension.Right)
			{
				if (extend == TypeOfExtension.Right || extend == TypeOfExtension.LeftRight)
				{
					return true;
				}
				return false;
			}

			if (gridExtendTypeConfig == TypeOfExtension.Upper)
			{
				if (extend == TypeOfExtension.Upper || extend == TypeOfExtension.UpperDown)
				{
					return true;
				}
				return false;
			}

			if (gridExtendTypeConfig == TypeOfExtension.Down)
			{
				if (extend == TypeOfExtension.Down || extend == TypeOfExtension.UpperDown)
				{
					return true;
				}
				return false;
			}

			return false;
		}

	}
}
