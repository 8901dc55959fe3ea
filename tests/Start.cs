using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace ZenTree.Tests
{
    /// <summary>
    /// Runs the program as README starts it: a scene, typed commands on standard input, and what it
    /// prints. Each run works in a fresh folder holding a copy of the repository's Assets.
    /// </summary>
    public sealed class Start
    {
        public string WorkDir { get; }
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string>();

        public Start()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "zentree-test-" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(RepoRoot, "Assets"), Path.Combine(WorkDir, "Assets"));
            Directory.CreateDirectory(Path.Combine(WorkDir, "home"));
            Environment["HOME"] = Path.Combine(WorkDir, "home");
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(WorkDir, true);
        }

        public static string RepoRoot
        {
            get
            {
                string dir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "ZenTree.csproj"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public string PathOf(string relative) { return Path.Combine(WorkDir, relative); }

        /// <summary>Writes a text file in the run's folder, making its folder first; returns its path.</summary>
        public string Write(string relative, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(relative)));
            File.WriteAllText(PathOf(relative), text);
            return PathOf(relative);
        }

        /// <summary>How many times the part stands in the output.</summary>
        public static int CountOf(string output, string part)
        {
            return Regex.Matches(output, Regex.Escape(part)).Count;
        }

        /// <summary>Starts the scene, types the commands, and returns the output once the program ends.</summary>
        public string Run(string scene, string commands, int timeoutSeconds = 120)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ZenTree.dll") + "\" " + scene)
            {
                WorkingDirectory = WorkDir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (var pair in Environment) info.Environment[pair.Key] = pair.Value;
            using (Process process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(commands.Replace("\r", ""));
                process.StandardInput.Close();
                if (!process.WaitForExit(timeoutSeconds * 1000))
                {
                    process.Kill(true);
                    throw new TimeoutException("the program did not end: " + output.Result);
                }
                return output.Result + errors.Result;
            }
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from)) return;
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
