/*
 * Checks the Functions stock queries against small DataTables laid out like the auction manager's.
 * The shared three-part stock table is built once, and AuctionParts builds a fresh link table for
 * each use. The tests cover each query, how the method number changes the combining rule,
 * exact-before-substring matching, literal quotes and wildcards, and empty input.
 */
using System;
using System.Data;
using AuctionManagerResources;
using Xunit;

public class FunctionsTests
{
    // Rows are ID, PartNumber, Count, Min, SellQuantity, as the auction manager hands them in.
    static DataTable Stock(params Object[][] rows)
    {
        DataTable stock = new DataTable();
        stock.Columns.Add("ID", typeof(Int32));
        stock.Columns.Add("PartNumber", typeof(String));
        stock.Columns.Add("Count", typeof(Int32));
        stock.Columns.Add("Min", typeof(Int32));
        stock.Columns.Add("SellQuantity", typeof(Int32));
        foreach (Object[] row in rows)
        {
            stock.Rows.Add(row);
        }
        return stock;
    }

    /// <summary>
    /// Every test shares this table. A1 is above its minimum (12 over 4) and B2 is below (3 under
    /// 5), so the pair counts as low and A1 alone does not.
    /// </summary>
    static readonly DataTable stock = Stock(
        new Object[] { 1, "A1", 12, 4, 2 },
        new Object[] { 2, "B2", 3, 5, 1 },
        new Object[] { 3, "C3", 40, 10, 10 });

    static DataTable AuctionParts()
    {
        DataTable auctionParts = new DataTable();
        auctionParts.Columns.Add("AuctionID", typeof(Int32));
        auctionParts.Columns.Add("PartID", typeof(Int32));
        auctionParts.Rows.Add(1, 1);
        auctionParts.Rows.Add(1, 2);
        auctionParts.Rows.Add(2, 3);
        return auctionParts;
    }

    [Fact]
    public void StockCountGivesSmallestCountOfTheListedParts()
    {
        // B2 must still match after the space, because the expected 3 is B2's count.
        Assert.Equal(3, Functions.StockCount("A1, B2", stock, 0, false));
    }

    [Fact]
    public void StockMinGivesSmallestMinimumOfTheListedParts()
    {
        Assert.Equal(4, Functions.StockMin("A1,B2", stock, 0));
    }

    [Fact]
    public void StockLowCheckReportsAPartAtOrBelowItsMinimum()
    {
        Assert.True(Functions.StockLowCheck("A1,B2", stock, 0));
        Assert.False(Functions.StockLowCheck("A1", stock, 0));
    }

    [Fact]
    public void AuctionStockLowCheckLooksAtTheAuctionsOwnParts()
    {
        // Auction 1 links stock IDs 1 and 2, so B2 makes it low. Auction 2 links only C3, whose
        // count of 40 is above its minimum of 10.
        Assert.True(Functions.AuctionStockLowCheck(1, AuctionParts(), stock, 0));
        Assert.False(Functions.AuctionStockLowCheck(2, AuctionParts(), stock, 0));
    }

    /// <summary>
    /// Traced for A1 and B2: counts 12 and 3 give 3, 15 or 15/2=7. Sell units 12/2=6 and 3/1=3 give
    /// 3, 9 or 4. Minimums 4 and 5 give 4, 9 or 4.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 3, 4)]
    [InlineData(1, 15, 9, 9)]
    [InlineData(2, 7, 4, 4)]
    public void CheckMethodsTakeSmallestTotalOrIntegerAverage(Int32 method, Int32 count, Int32 sellUnits, Int32 min)
    {
        Assert.Equal(count, Functions.StockCount("A1,B2", stock, method, false));
        Assert.Equal(sellUnits, Functions.StockCount("A1,B2", stock, method, true));
        Assert.Equal(min, Functions.StockMin("A1,B2", stock, method));
    }

    [Fact]
    public void LowCheckTotalsCountsUnderMethodsOneAndTwo()
    {
        DataTable parts = Stock(new Object[] { 1, "P1", 3, 4, 1 }, new Object[] { 2, "P2", 5, 6, 1 });
        // Total count 8 is above the smallest minimum 4 but at or below the summed minimums 10.
        Assert.False(Functions.StockLowCheck("P1,P2", parts, 1));
        Assert.True(Functions.StockLowCheck("P1,P2", parts, 2));
        Assert.False(Functions.StockLowCheck("P2", Stock(new Object[] { 2, "P2", 7, 6, 1 }), 2));
    }

    [Fact]
    public void ExactMatchComesBeforeTheSubstringFallback()
    {
        DataTable parts = Stock(new Object[] { 1, "A1", 12, 4, 1 }, new Object[] { 2, "XA12", 7, 2, 1 });
        Assert.Equal(12, Functions.StockCount("A1", parts, 1, false));
        // No part is named A exactly, so every name containing A is summed, 12+7. Z9 matches
        // nothing and gives 0.
        Assert.Equal(19, Functions.StockCount("A", parts, 1, false));
        Assert.Equal(0, Functions.StockCount("Z9", parts, 1, false));
        // StockMin always matches substrings.
        Assert.Equal(6, Functions.StockMin("A1", parts, 1));
    }

    [Fact]
    public void QuotesAndWildcardsInAPartNumberAreLiteral()
    {
        DataTable parts = Stock(new Object[] { 1, "O'Ring", 6, 2, 1 }, new Object[] { 2, "X*1", 9, 3, 1 }, new Object[] { 3, "XY1", 4, 1, 1 });
        Assert.Equal(6, Functions.StockCount("O'Ring", parts, 1, false));
        // The asterisk matches only X*1 and not XY1, so it is not a wildcard.
        Assert.Equal(9, Functions.StockCount("*", parts, 1, false));
        Assert.Equal(3, Functions.StockMin("X*", parts, 1));
        Assert.False(Functions.StockLowCheck("O'Ring", parts, 0));
    }

    [Fact]
    public void EmptyPartNumberAndEmptyAuctionRunWithoutError()
    {
        // An empty list is expected to give the table's smallest count, 3. Auction 9 has no linked
        // parts.
        Assert.Equal(3, Functions.StockCount("", stock, 0, false));
        Assert.False(Functions.StockLowCheck("", stock, 0));
        Assert.False(Functions.AuctionStockLowCheck(9, AuctionParts(), stock, 0));
    }
}
