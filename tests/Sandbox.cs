/*
 * Gives a test its own temporary folder as the current folder, with PERFTUNEUP_REGISTRY pointing
 * at a registry folder inside it, and on dispose puts back the old current folder and every
 * variable set through Set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Tests set environment variables and the current folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PerfTuneupBL.Tests
{
    /// <summary>A temp folder made the current folder, with the registry stand-in inside it.</summary>
    internal sealed class Sandbox : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the folder from before
        /// the sandbox moved into Root.
        /// </summary>
        private readonly string oldFolder = Directory.GetCurrentDirectory();

        private readonly Dictionary<string, string> oldVariables = new Dictionary<string, string>();

        public Sandbox()
        {
            Root = Directory.CreateTempSubdirectory("perftuneup").FullName;
            Directory.SetCurrentDirectory(Root);
            Set("PERFTUNEUP_REGISTRY", Path.Combine(Root, "registry"));
        }

        public string Root { get; }

        public string UserAppData => Path.Combine(Root, "Users", Environment.UserName, "AppData");

        public void Set(string name, string value)
        {
            // TryAdd keeps only the first old value of a name, so setting a variable twice still
            // restores its value from before the sandbox; a variable that was unset comes back as
            // null, which removes it again.
            oldVariables.TryAdd(name, Environment.GetEnvironmentVariable(name));
            Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>
        /// A relative path lands under Root, while an absolute path, such as one built from
        /// UserAppData, is used as it stands, because Path.Combine keeps a rooted second part.
        /// </summary>
        public string File(string path, string text = "")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, path)));
            System.IO.File.WriteAllText(Path.Combine(Root, path), text);
            return Path.Combine(Root, path);
        }

        public void Dispose()
        {
            // The current folder moves out of Root before Root is deleted together with everything
            // in it.
            Directory.SetCurrentDirectory(oldFolder);
            foreach (KeyValuePair<string, string> variable in oldVariables)
            {
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }
            Directory.Delete(Root, true);
        }
    }
}
