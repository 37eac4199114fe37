/*
 * Turns a file into C source that declares a char array, named after the file, with each byte
 * written as a two-digit hex literal, ten per line. The two paths come from two command-line
 * arguments or, failing that, from console prompts; only the prompted run waits for a key after
 * success. Any failure prints the exception message and sets exit code 1.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace FileToHex {
    class Program {
        static void Main(string[] args) {
            string origin;
            string destination;
            bool interactive = false;
            if (args.Length == 2) {
                origin = args[0];
                destination = args[1];
            } else {
                Console.WriteLine("File to c header");
                Console.WriteLine("Filepath ?");
                origin = Console.ReadLine();
                Console.WriteLine("Destination ?");
                destination = Console.ReadLine();
                interactive = true;
            }

            try {
                var bytes = File.ReadAllBytes(origin);

                // The array name: "_" before a leading digit and for each character a C name can't hold.
                var name = Regex.Replace(Path.GetFileName(origin), "^(?=[0-9])|[^A-Za-z0-9_]", "_");
                var declaration = "char " + name + "[" + bytes.Length + "] = {\n";
                // Five characters per byte ("0xAB,"), minus the last comma, plus one newline after
                // each full ten except at the end: 25 bytes give 125 - 1 + 2 = 126. An empty file
                // makes the size negative, which throws into the catch.
                var hexArray = new char[(5 * bytes.Length) - 1 + (bytes.Length - 1) / 10];

                int linebreaks = 0;
                string hex;

                // Stops one short so the last byte is written below without a comma.
                for (var i = 0; i < bytes.Length - 1; i++) {

                    hexArray[(5 * i) + linebreaks] = '0';
                    hexArray[(5 * i) + 1 + linebreaks] = 'x';

                    hex = bytes[i].ToString("X2");

                    hexArray[(5 * i) + 2 + linebreaks] = hex[0];
                    hexArray[(5 * i) + 3 + linebreaks] = hex[1];
                    hexArray[(5 * i) + 4 + linebreaks] = ',';

                    // The newline follows the tenth comma, and linebreaks shifts every later
                    // offset by one.
                    if ((i + 1) % 10 == 0) {
                        hexArray[(5 * i) + 5 + linebreaks] = '\n';
                        linebreaks++;
                    }
                }

                hexArray[(5 * (bytes.Length - 1)) + linebreaks] = '0';
                hexArray[(5 * (bytes.Length - 1)) + 1 + linebreaks] = 'x';

                hex = bytes[bytes.Length - 1].ToString("X2");

                hexArray[(5 * (bytes.Length - 1)) + 2 + linebreaks] = hex[0];
                hexArray[(5 * (bytes.Length - 1)) + 3 + linebreaks] = hex[1];

                var fileContent = declaration + new string(hexArray) + "};";

                if (File.Exists(destination)) {
                    File.Delete(destination);
                }
                File.WriteAllText(destination, fileContent);
                if (interactive) {
                    Console.WriteLine("Conversion Done \n Press Key to exit");
                    Console.ReadKey();
                }
            } catch (Exception e) {

                Console.WriteLine("Error: " + e.Message);
                Environment.ExitCode = 1;

                // Waits for input so the error stays visible.
                Console.Read();

            }

        }
    }
}
