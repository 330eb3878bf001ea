/*
 * Registers the two-argument SQL scalar function RoundAccounting(value, places), which rounds
 * midpoints away from zero: 2.345 with 2 places gives 2.35, and -2.345 gives -2.35.
 */
using System;
using System.Data.SQLite;

namespace EvneZo.POS.SAFT.Infrastructure
{
    [SQLiteFunction(Name = "RoundAccounting", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class RoundAccounting : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            decimal val = 0;
            int decimalPlaces = 0;
            if (decimal.TryParse(args[0].ToString(), out val)
                && int.TryParse(args[1].ToString(), out decimalPlaces))
            {
                return Math.Round(val, decimalPlaces, MidpointRounding.AwayFromZero);
            }
            else
            {
                // If either argument fails to parse, the result is 0.
                return 0;
            }
        }
    }
}
