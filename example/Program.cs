using System;
using GetLib;

namespace Example
{
    //плагин, который загружает пример
    public class Plugin
    {
        public bool ShowForm(string[] inputParams)
        {
            Console.WriteLine("Plugin.ShowForm got: " + string.Join(", ", inputParams));
            return true;
        }

        public object GetValue(object[] args)
        {
            return args[0] + " of " + args[1];
        }
    }

    static class Program
    {
        //без аргументов - плагин из файла, иначе из базы args[0]
        static void Main(string[] args)
        {
            var lib = new GetLibClass();
            bool fromBase = args.Length > 0;
            Console.WriteLine("Loaded: " + (fromBase ? lib.LoadLibFromBase(args[0], "Example", "Example.Plugin")
                : lib.LoadLibFromFile(typeof(Plugin).Assembly.Location, "Example.Plugin")));
            Console.WriteLine("ShowForm: " + lib.ShowForm("P-1;Mass;edit"));
            Console.WriteLine("GetValue: " + lib.GetValue("Mass", "P-1"));
            Console.WriteLine("Missing: " + (fromBase ? lib.LoadLibFromBase(args[0], "Unknown", "Example.Plugin")
                : lib.LoadLibFromFile("missing.dll", "Example.Plugin")));
        }
    }
}
