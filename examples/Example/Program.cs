/*
 * Parses each command-line argument as a designation and prints the argument, its normalised form
 * and its detected type, or the FormatException message when parsing fails.
 */
using System;
using Dorlevio.Utils.ConsCodes;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (var arg in args)
            {
                try
                {
                    var consCode = ConsCode.Parse(arg);
                    Console.WriteLine("{0}: {1} ({2})", arg, ConsCode.Normalize(arg), consCode.ConsCodeType);
                }
                catch (FormatException e)
                {
                    Console.WriteLine("{0}: {1}", arg, e.Message);
                }
            }
        }
    }
}
