// The example host (it plays the part of the Unity editor's scenes and player loop): reads
// commands from standard input, one a line, and prints what they return and every log line.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Debug.LogWritten += Console.WriteLine;
            Host.Start(null);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(Host.Execute(line));
            }
        }
    }
}
