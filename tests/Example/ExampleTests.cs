/*
 * Runs the program's Main in-process with the console redirected. A report call exits 0 and prints
 * its bound values, one per line; a saft call whose arguments Main rejects exits 2 and prints
 * usage.
 */
using System;
using System.IO;
using Xunit;

namespace EvneZo.Tests.Example
{
    public class ExampleTests
    {
        [Fact]
        public void ReportPrintsTheBoundValuesAndAMistakenCallTheUsage()
        {
            var output = new StringWriter();
            var error = new StringWriter();
            Console.SetOut(output);
            Console.SetError(error);

            Assert.Equal(0, EvneZo.Example.Program.Main(new[] { "report", "2", "999999990", "Original" }));
            Assert.Equal(2, EvneZo.Example.Program.Main(new[] { "saft", "500000000", "2023-03-xx", "2023-03-31", ".", "1=key" }));

            // The output ends with a newline, so splitting it leaves an empty last element.
            Assert.Equal(new[] { "DocumentCopy: Original", "ShowQtSum: False", "CustomerTaxID: Consumidor Final", "" }, output.ToString().Split(Environment.NewLine));
            Assert.StartsWith("usage: upgrade", error.ToString());
        }
    }
}
