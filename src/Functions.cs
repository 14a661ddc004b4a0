/*
 * Answers stock questions for part numbers and auctions by filtering an in-memory stock DataTable
 * with DataTable.Select expressions. A part-number argument is a comma-separated list, and each
 * entry becomes one OR'd equality or LIKE clause, escaped by the two private helpers. An integer
 * mode picks how several matching rows combine: in StockCount and StockMin, 0 takes the smallest
 * value, 1 sums, and 2 averages with integer division. StockLowCheck and AuctionStockLowCheck
 * select rows, call StockMin to seed a threshold, then compare counts with that threshold.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using Word = Microsoft.Office.Interop.Word;

namespace AuctionManagerResources
{
    public class Functions
    {
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted string literal in a filter
        /// expression; for example, O'Neil becomes O''Neil.
        /// </summary>
        private static String EscapeFilterValue(String value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a LIKE fragment that matches the value literally. The wildcards * and % and the
        /// square brackets are each wrapped in brackets, so A*B becomes A[*]B, and single quotes
        /// are doubled as in EscapeFilterValue.
        /// </summary>
        private static String EscapeLikeValue(String value)
        {
            String result = "";
            foreach (Char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    result += "[" + c + "]";
                }
                else if (c == '\'')
                {
                    result += "''";
                }
                else
                {
                    result += c;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the stock count for a list of part numbers, trying exact matches first and then
        /// substring matches. It returns 0 when no row matches. With adj_for_sell_q, each count is
        /// first divided by SellQuantity, so Count 25 with SellQuantity 10 gives 2.
        /// </summary>
        public static Int32 StockCount(String pn, DataTable stock, Int32 stock_count_check_method, Boolean adj_for_sell_q)
        {
            // Removes all spaces before splitting, so "A1, B2" yields the entries A1 and B2.
            String[] pns = pn.Replace(" ", "").Split(',');

            String where = "";
            for (Int32 j = 0; j < pns.Length; j++)
            {
                if (j > 0)
                {
                    where += " OR ";
                }
                where += "(PartNumber = '" + EscapeFilterValue(pns[j]) + "')";
            }

            Int32 i = 0;
            // Split always yields at least one entry, so the filter is never empty here.
            if (where.Length > 0)
            {
                DataRow[] rows = stock.Select(where);
                // When no exact part number matches, each entry is searched as a substring, with a
                // * wildcard on both sides.
                if (rows.Length == 0)
                {
                    where = "";
                    for (Int32 j = 0; j < pns.Length; j++)
                    {
                        if (j > 0)
                        {
                            where += " OR ";
                        }
                        where += "(PartNumber LIKE '*" + EscapeLikeValue(pns[j]) + "*')";
                    }
                    rows = stock.Select(where);
                }
                if (rows.Length > 0)
                {
                    // Mode 0 seeds the minimum with the first row, so the loop's comparisons can
                    // only lower it.
                    if (stock_count_check_method == 0)
                    {
                        i = (Int32)rows[0]["Count"];
                        if (adj_for_sell_q)
                        {
                            // This is integer division. A SellQuantity of 0 throws
                            // DivideByZeroException, and a Count or SellQuantity value that is not
                            // Int32 fails the cast.
                            i = i / (Int32)rows[0]["SellQuantity"];
                        }
                    }
                    for (Int32 s = 0; s < rows.Length; s++)
                    {
                        Int32 xi = (Int32)rows[s]["Count"];
                        if (adj_for_sell_q)
                        {
                            xi = xi / (Int32)rows[s]["SellQuantity"];
                        }
                        if (stock_count_check_method == 1)
                        {
                            i = i + xi;
                        }
                        else if (stock_count_check_method == 2)
                        {
                            i = i + xi;
                        }
                        else
                        {
                            if (xi < i)
                            {
                                i = xi;
                            }
                        }
                    }

                    // For example, counts of 5 and 9 give 5 in mode 0, 14 in mode 1, and 14 / 2 =
                    // 7 in mode 2.
                    if (stock_count_check_method == 2)
                    {
                        return i / rows.Length;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Combines the Min column of every row whose part number contains any listed entry, using
        /// substring matching only. Mode 0 takes the smallest Min, mode 2 averages with integer
        /// division, and any other mode sums.
        /// </summary>
        public static Int32 StockMin(String pn, DataTable stock, Int32 stock_count_check_method)
        {
            String[] pns = pn.Replace(" ", "").Split(',');

            String where = "";
            for (Int32 j = 0; j < pns.Length; j++)
            {
                if (j > 0)
                {
                    where += " OR ";
                }
                where += "(PartNumber LIKE '*" + EscapeLikeValue(pns[j]) + "*')";
            }

            Int32 i = 0;
            if (where.Length > 0)
            {
                DataRow[] rows = stock.Select(where);
                if (rows.Length > 0)
                {
                    if (stock_count_check_method == 0)
                    {
                        i = (Int32)rows[0]["Min"];
                    }
                    for (Int32 s = 0; s < rows.Length; s++)
                    {
                        if (stock_count_check_method == 0)
                        {
                            if ((Int32)rows[s]["Min"] < i)
                            {
                                i = (Int32)rows[s]["Min"];
                            }
                        }
                        else
                        {
                            i = i + (Int32)rows[s]["Min"];
                        }
                    }
                    if (stock_count_check_method == 2)
                    {
                        return i / rows.Length;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Reports low stock for exactly matched part numbers and returns false when none match. In
        /// mode 0, or any mode other than 1 and 2, it returns true as soon as one row has Count at
        /// or below its own Min. Mode 1 compares the total count with the smallest of the StockMin
        /// result and each row's Min. Mode 2 compares the total count with the sum of the rows'
        /// Mins.
        /// </summary>
        public static Boolean StockLowCheck(String pn, DataTable stock, Int32 stock_count_check_method)
        {
            String[] pns = pn.Replace(" ", "").Split(',');

            String where = "";
            for (Int32 j = 0; j < pns.Length; j++)
            {
                if (j > 0)
                {
                    where += " OR ";
                }
                where += "(PartNumber = '" + EscapeFilterValue(pns[j]) + "')";
            }
            DataRow[] rows = stock.Select(where);
            if (rows.Length > 0)
            {
                Int32 i = 0;
                // StockMin matches by substring, so it can cover more rows than the exact match
                // above. For mode 1, its result seeds pmin, which the loop can only lower.
                Int32 pmin = StockMin(pn, stock, stock_count_check_method);
                Int32 pmins = 0;
                for (Int32 j = 0; j < rows.Length; j++)
                {
                    if (stock_count_check_method == 1)
                    {
                        i = i + (Int32)rows[j]["Count"];
                        if ((Int32)rows[j]["Min"] < pmin)
                        {
                            pmin = (Int32)rows[j]["Min"];
                        }
                    }
                    else if (stock_count_check_method == 2)
                    {
                        i = i + (Int32)rows[j]["Count"];
                        pmins = pmins + (Int32)rows[j]["Min"];
                    }
                    else
                    {
                        if ((Int32)rows[j]["Count"] <= (Int32)rows[j]["Min"])
                        {
                            return true;
                        }
                    }
                }
                // For example, in mode 1, take rows with Count 3/Min 4 and Count 2/Min 5, where
                // StockMin sums to 9. That gives pmin 4 and a total of 5, so the result is false.
                // Mode 2 compares 5 with 9 and returns true.
                if (stock_count_check_method == 1)
                {
                    if (i <= pmin)
                    {
                        return true;
                    }
                }
                else if (stock_count_check_method == 2)
                {
                    if (i <= pmins)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same low-stock rules as StockLowCheck to the stock rows whose IDs are listed
        /// as PartID for the given auction in auctionParts.
        /// </summary>
        public static Boolean AuctionStockLowCheck(Int32 aID, DataTable auctionParts, DataTable stock, Int32 stock_count_check_method)
        {
            DataRow[] rows = auctionParts.Select("AuctionID = " + aID);

            // The leading -1 keeps the IN list valid syntax when the auction has no parts. An
            // auction with no listed parts then selects no rows, unless some stock row has ID -1.
            String partIDs = "-1";
            for (Int32 j = 0; j < rows.Length; j++)
            {
                partIDs += "," + rows[j]["PartID"];
            }

            rows = stock.Select("ID IN (" + partIDs + ")");
            Int32 i = 0;
            if (rows.Length > 0)
            {
                // Only the first selected row's part number seeds pmin. For mode 1, the threshold
                // therefore starts from StockMin of that one part number, not of all the auction's
                // parts.
                Int32 pmin = StockMin("" + rows[0]["PartNumber"], stock, stock_count_check_method);
                Int32 pmins = 0;
                for (Int32 j = 0; j < rows.Length; j++)
                {
                    if (stock_count_check_method == 1)
                    {
                        i = i + (Int32)rows[j]["Count"];
                        if ((Int32)rows[j]["Min"] < pmin)
                        {
                            pmin = (Int32)rows[j]["Min"];
                        }
                    }
                    else if (stock_count_check_method == 2)
                    {
                        i = i + (Int32)rows[j]["Count"];
                        pmins = pmins + (Int32)rows[j]["Min"];
                    }
                    else
                    {
                        if ((Int32)rows[j]["Count"] <= (Int32)rows[j]["Min"])
                        {
                            return true;
                        }
                    }
                }
                if (stock_count_check_method == 1)
                {
                    if (i <= pmin)
                    {
                        return true;
                    }
                }
                else if (stock_count_check_method == 2)
                {
                    if (i <= pmins)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
