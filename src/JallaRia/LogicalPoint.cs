using System;

namespace JallaRia
{
    /// <summary>
    /// A point on a page in logical coordinates.
    /// </summary>
    public class LogicalPoint
    {
        public Int32 PageNumber;
        public Int32 X;
        public Int32 Y;

        /// <summary>
        /// Arguments are stored as given, with no range check on the page or the coordinates.
        /// </summary>
        public LogicalPoint(int pageNo, int x, int y)
        {
            PageNumber = pageNo;
            X = x;
            Y = y;
        }
    }
}
