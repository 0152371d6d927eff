// Stand-in for the phone's start-up: starts the app, lets its start flow settle and prints the
// page it shows.
using System;
using System.IO;

namespace MelbeTor.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("MELBETOR_DATA");
            Phone.SetUp(string.IsNullOrEmpty(data) ? Path.Combine(Environment.CurrentDirectory, "phone-data") : data);
            Phone.Start();
            Phone.Settle();
            Console.WriteLine(Phone.Describe(Phone.CurrentPage()));
        }
    }
}
