using System;
using System.IO;
using torneTec.PlatformManagement.Example;

namespace torneTec.PlatformManagement.Tests
{
    /// <summary>Starts the example's host on a system description and captures the console.</summary>
    internal static class Host
    {
        public static StringWriter Output;

        public static string File(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name); }

        public static ExampleHost Start(bool showChannels = true, bool showApplicationParts = true, string systemFile = "system.xml")
        {
            Answer();
            return ExampleHost.Start(File(systemFile), showChannels, showApplicationParts);
        }

        /// <summary>The lines typed on the console for the questions asked next.</summary>
        public static void Answer(params string[] lines)
        {
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
            Console.SetOut(Output = new StringWriter());
        }

        /// <summary>A copy of the example's system description with one text replaced.</summary>
        public static string EditedSystem(string oldText, string newText)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            global::System.IO.File.WriteAllText(path, global::System.IO.File.ReadAllText(File("system.xml")).Replace(oldText, newText));
            return path;
        }
    }
}
