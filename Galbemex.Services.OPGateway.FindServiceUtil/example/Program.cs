/*
 * Prints each endpoint string that FindOPGService.GetOPGEndpoints(3, 10) returns, one per console
 * line.
 */
using System;
using Galbemex.Services.OPGateway.FindServiceUtil;

namespace Galbemex.Services.OPGateway.Example
{
    public static class Program
    {
        public static void Main()
        {
            foreach (string endpoint in FindOPGService.GetOPGEndpoints(3, 10))
                Console.WriteLine(endpoint);
        }
    }
}
