/*
 * Builds in-memory stock and auction-parts tables, reads a comma-separated part-number list, a
 * method number and an auction ID from the command line, and prints each Functions result for
 * them. Auction-parts rows link an auction ID to a stock row's ID, which is how
 * AuctionStockLowCheck finds an auction's stock.
 */
using System;
using System.Data;
using AuctionManagerResources;

// Does the auction manager's part: builds its stock and auction-parts tables, then asks each job.
// Usage: Example.exe PARTNUMBERS METHOD AUCTIONID   e.g. Example.exe "A1,B2" 0 1
class Program
{
    static void Main(String[] args)
    {
        DataTable stock = new DataTable();
        stock.Columns.Add("ID", typeof(Int32));
        stock.Columns.Add("PartNumber", typeof(String));
        stock.Columns.Add("Count", typeof(Int32));
        stock.Columns.Add("Min", typeof(Int32));
        stock.Columns.Add("SellQuantity", typeof(Int32));
        stock.Rows.Add(1, "A1", 12, 4, 2);
        stock.Rows.Add(2, "B2", 3, 5, 1);
        stock.Rows.Add(3, "C3", 40, 10, 10);

        DataTable auctionParts = new DataTable();
        auctionParts.Columns.Add("AuctionID", typeof(Int32));
        auctionParts.Columns.Add("PartID", typeof(Int32));
        auctionParts.Rows.Add(1, 1);
        auctionParts.Rows.Add(1, 2);
        auctionParts.Rows.Add(2, 3);

        // Three arguments are required: fewer throws IndexOutOfRangeException, and a non-numeric
        // method or auction ID throws FormatException from Int32.Parse.
        String pn = args[0];
        Int32 method = Int32.Parse(args[1]);
        Int32 aID = Int32.Parse(args[2]);
        Console.WriteLine("StockCount: " + Functions.StockCount(pn, stock, method, false));
        Console.WriteLine("StockCount in sell quantities: " + Functions.StockCount(pn, stock, method, true));
        Console.WriteLine("StockMin: " + Functions.StockMin(pn, stock, method));
        Console.WriteLine("StockLowCheck: " + Functions.StockLowCheck(pn, stock, method));
        Console.WriteLine("AuctionStockLowCheck(" + aID + "): " + Functions.AuctionStockLowCheck(aID, auctionParts, stock, method));
    }
}
