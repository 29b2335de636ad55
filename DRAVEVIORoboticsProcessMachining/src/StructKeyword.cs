/*
 * Holds one parsed keyword: its letter, its numeric value as a decimal, and the first and last
 * index it spans, with accessors for the value as int or double and for the span as an
 * IndexRangeData.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public struct StructKeyword
    {
        public char Key;
        public decimal Decimal;
        public int StartIndex;
        public int LastIndex;

        public static readonly decimal INVALID_VALUE = 65535;

        public int IntValue
        {
            get { return (int)this.Decimal; }
        }
        public double DoubleValue
        {
            get { return (double)this.Decimal; }
        }

        public IndexRangeData IndexRange
        {
            get { return new IndexRangeData( this.StartIndex, this.LastIndex ); }
        }
    }
}
