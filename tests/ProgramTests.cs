/*
 * End-to-end tests that launch the built program in a child dotnet process and compare the file it
 * writes with a fixed C array text. Paths reach it either as arguments or typed at its prompts
 * through stdin. xUnit builds a new instance per test, so each test gets its own temporary folder,
 * deleted with its contents in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FileToHex {
    public class ProgramTests : IDisposable {
        static readonly byte[] Input = { 0x00, 0x01, 0x7F, 0x80, 0xAB, 0x10, 0x20, 0x30, 0x40, 0xFE, 0xFF };
        /// <summary>
        /// For Input, the name 1-data.bin becomes _1_data_bin, the size 11 is Input's length, and
        /// the text breaks after the tenth byte.
        /// </summary>
        const string Expected = "char _1_data_bin[11] = {\n0x00,0x01,0x7F,0x80,0xAB,0x10,0x20,0x30,0x40,0xFE,\n0xFF};";

        readonly string folder = Directory.CreateTempSubdirectory("FileToHex").FullName;

        public void Dispose() {
            Directory.Delete(folder, true);
        }

        string InputFile() {
            var path = Path.Combine(folder, "1-data.bin");
            File.WriteAllBytes(path, Input);
            return path;
        }

        // Runs the built program as a user does from a shell, writes stdin and returns what it printed.
        static string Run(string stdin, params string[] args) {
            var start = new ProcessStartInfo("dotnet") {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FileToHex.dll"));
            foreach (var arg in args) {
                start.ArgumentList.Add(arg);
            }
            using var process = Process.Start(start);
            process.StandardInput.Write(stdin);
            // Closing stdin signals end of input, so a prompt with no answer cannot wait forever.
            process.StandardInput.Close();
            // Reading all output before waiting keeps a full output pipe from blocking the child.
            var output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            return output;
        }

        [Fact]
        public void ConvertsByArgumentsOverwritingTheDestination() {
            var destination = Path.Combine(folder, "out.h");
            // The 500 characters outlast the expected text, so any leftover would show the file
            // was not truncated.
            File.WriteAllText(destination, new string('x', 500));

            Run("", InputFile(), destination);

            Assert.Equal(Expected, File.ReadAllText(destination));
        }

        [Fact]
        public void ConvertsByThePrompts() {
            var destination = Path.Combine(folder, "out.h");

            // The two lines answer the input-path prompt, then the destination prompt.
            var output = Run(InputFile() + "\n" + destination + "\n");

            Assert.Contains("Conversion Done", output);
            Assert.Equal(Expected, File.ReadAllText(destination));
        }

        [Fact]
        public void ReportsAMissingInputAndWritesNothing() {
            var destination = Path.Combine(folder, "out.h");

            var output = Run("", Path.Combine(folder, "missing.bin"), destination);

            Assert.StartsWith("Error: ", output);
            Assert.False(File.Exists(destination));
        }
    }
}
