// The phone stand-in's console: `Phone --data <dir> --set Key=Value ... [--timeout <seconds>]`, then one command a line.
using System;
using System.Collections.Generic;

namespace PhoneDevice
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = null;
            var settings = new Dictionary<string, string>();
            double timeout = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--data": data = value; i++; break;
                    case "--timeout": timeout = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture); i++; break;
                    case "--set":
                        int eq = value?.IndexOf('=') ?? -1;
                        if (eq <= 0)
                        {
                            Console.Error.WriteLine("--set wants Key=Value");
                            return 2;
                        }
                        settings[value.Substring(0, eq)] = value.Substring(eq + 1);
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: Phone [--data <dir>] [--set Key=Value]... [--timeout <seconds>]");
                        Console.Error.WriteLine("commands: " + Phone.Help);
                        return 2;
                }
            }

            bool echo = Console.IsInputRedirected;
            using (var phone = new Phone(data, settings))
            {
                if (timeout > 0)
                    phone.Timeout = TimeSpan.FromSeconds(timeout);
                Console.Write(phone.Start());
                while (!phone.Closed)
                {
                    if (!echo)
                        Console.Write(phone.WaitingForAnswer ? "answer> " : "> ");
                    string line = Console.ReadLine();
                    if (line == null)
                        break;
                    if (echo)
                        Console.WriteLine((phone.WaitingForAnswer ? "answer> " : "> ") + line);
                    Console.Write(phone.Run(line));
                }
                if (!phone.Closed)
                    Console.Write(phone.Run("quit"));
            }
            return 0;
        }
    }
}
