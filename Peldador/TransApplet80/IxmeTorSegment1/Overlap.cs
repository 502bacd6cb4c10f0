/*
 * Holds two boxes as edge coordinates and reports how much they overlap, as an integer percentage
 * of the larger box's area. Boxes are set through setBox1 and setBox2 or through the getPercentage
 * overloads, and each stays stored until it is set again. The string overload parses its eight
 * arguments with Int32.Parse before any box is set, so text that does not parse as an integer
 * throws.
 */
using System;

namespace Peldador.TransApplet80.IxmeTorSegment1
{
    public class Overlap
    {
        /// <summary>
        /// x1..x2 and y1..y2 hold box 1's left, right, top and bottom edges; a1..a2 and b1..b2 hold
        /// box 2's.
        /// </summary>
        private Int32 x1 = 0;
        private Int32 x2 = 0;
        private Int32 y1 = 0;
        private Int32 y2 = 0;
        private Int32 a1 = 0;
        private Int32 a2 = 0;
        private Int32 b1 = 0;
        private Int32 b2 = 0;
        /// <summary>
        /// Each flag becomes true once its box is set, and getPercentage() returns 0 until both are
        /// set.
        /// </summary>
        private Boolean flag1 = false;
        private Boolean flag2 = false;

        public Overlap()
        {

        }

        /// <summary>
        /// notce, set the right and botton boundary, x1+ww...
        /// </summary>
        public Boolean setBox1(Int32 xx, Int32 yy, Int32 ww, Int32 hh)
        {
            // A negative position or size rejects the box and leaves the earlier values and flag
            // unchanged; zero width or height is accepted.
            if (xx < 0) return false;
            if (yy < 0) return false;
            if (ww < 0) return false;
            if (hh < 0) return false;
            x1 = xx; x2 = xx + ww;
            y1 = yy; y2 = yy + hh;
            flag1 = true;
            return flag1;
        }

        public Boolean setBox2(Int32 xx, Int32 yy, Int32 ww, Int32 hh)
        {
            if (xx < 0) return false;
            if (yy < 0) return false;
            if (ww < 0) return false;
            if (hh < 0) return false;
            a1 = xx; a2 = xx + ww;
            b1 = yy; b2 = yy + hh;
            flag2 = true;
            return flag2;
        }

        private Int32 getLx()
        {
            Int32 l2 = 0;
            Int32 l3 = 0;

            // Boxes that miss each other on this axis give 0; otherwise the result is min of right
            // edges minus max of left edges, e.g. 0..10 and 5..20 give 10 - 5 = 5.
            if (x2 < a1) return 0;
            if (a2 < x1) return 0;

            if (a1 < x1) { l2 = x1; } else l2 = a1;
            if (a2 < x2) { l3 = a2; } else l3 = x2;

            if (l2 > l3) return 0;

            return System.Math.Abs((l3 - l2));
        }

        /// <summary>
        /// Same interval overlap as getLx, on the vertical edges.
        /// </summary>
        private Int32 getLy()
        {
            Int32 l2 = 0;
            Int32 l3 = 0;

            if (y2 < b1) return 0;
            if (b2 < y1) return 0;

            if (b1 < y1) { l2 = y1; } else l2 = b1;
            if (b2 < y2) { l3 = b2; } else l3 = y2;

            if (l2 > l3) return 0;

            return System.Math.Abs((l3 - l2));
        }

        /// <summary>
        /// Does not check the flags, so it works on whatever coordinates are stored.
        /// </summary>
        public Int32 getVolume()
        {
            return getLx() * getLy();
        }

        public Int32 getPercentage()
        {
            if (!flag1) return 0;
            if (!flag2) return 0;

            Int32 vol_overlap = getVolume();

            if(vol_overlap == 0) return 0;

            // For boxes (0,0,10,10) and (5,5,10,10): overlap 5 * 5 = 25, areas 100 and 100, result
            // 25.
            Int32 va1 = (x2 - x1) * (y2 - y1);
            Int32 va2 = (a2 - a1) * (b2 - b1);

            Int32 maxArea = System.Math.Max(va1, va2);

            if (maxArea == 0) return 0;

            // Uses integer division and returns 0 to 100, with the product taken in 64 bits. When
            // one box contains the other, the result is the area of the smaller box as a share of
            // the larger.
            return (Int32)(100L * vol_overlap / maxArea);
        }

        public Int32 getPercentage(Int32 xx1, Int32 yy1, Int32 ww1, Int32 hh1,
            Int32 aa1, Int32 bb1, Int32 cc1, Int32 dd1)
        {
            // Box 1 is stored before box 2 is checked, so if box 2 is rejected, the new box 1
            // stays stored alongside the previous box 2.
            Boolean b1 = setBox1(xx1, yy1, ww1, hh1);
            if (!b1) return 0;

            b1 = setBox2(aa1, bb1, cc1, dd1);
            if (!b1) return 0;

            return getPercentage();
        }

        public Int32 getPercentage(String xx1, String yy1, String ww1, String hh1,
            String aa1, String bb1, String cc1, String dd1)
        {
            return getPercentage(Int32.Parse(xx1),Int32.Parse(yy1),Int32.Parse(ww1),Int32.Parse(hh1),
                Int32.Parse(aa1), Int32.Parse(bb1), Int32.Parse(cc1), Int32.Parse(dd1));
        }
    } // End Of Overlap Class
}
