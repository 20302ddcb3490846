/*
 * Runs the two RegistryIO operations against real keys in the current user's hive and prints each
 * resulting tree. A source key gets a string, a DWORD, a multi-string value and a child key with a
 * value of its own. The source is copied into a new key, and that copy is then moved into a third
 * key. The program then reports whether the copy's key still exists. The finally block deletes the
 * whole example root, so the keys are removed even when a step throws.
 */
using System;
using Microsoft.Win32;

namespace Right_Click_Editor_IE.Example
{
    /// <summary>
    /// Builds a small key tree under HKEY_CURRENT_USER\Software, copies it with
    /// RegistryIO.registry_copy, moves the copy with RegistryIO.registry_move and prints each tree
    /// as it reads it back. The keys are removed at the end.
    /// </summary>
    internal static class Program
    {
        private const string ExampleRoot = @"Software\right_click_editor_ie_example";

        private static void Main()
        {
            RegistryKey root = Registry.CurrentUser.CreateSubKey(ExampleRoot);
            try
            {
                RegistryKey source = root.CreateSubKey("source");
                source.SetValue("text", "hello", RegistryValueKind.String);
                source.SetValue("number", 42, RegistryValueKind.DWord);
                source.SetValue("lines", new[] { "first", "second" }, RegistryValueKind.MultiString);
                source.CreateSubKey("child").SetValue("inner", "nested value", RegistryValueKind.String);
                Console.WriteLine("Source tree:");
                // Each tree is reopened by path through OpenSubKey before printing, rather than
                // printed through the handle that wrote it.
                Print(root.OpenSubKey("source"), "  ");

                RegistryKey copy = root.CreateSubKey("copy");
                RegistryIO.registry_copy(source, copy);
                Console.WriteLine("After registry_copy into copy:");
                Print(root.OpenSubKey("copy"), "  ");

                bool moved = RegistryIO.registry_move(copy, root.CreateSubKey("moved"));
                Console.WriteLine("After registry_move of copy into moved (returned " + moved + "):");
                Print(root.OpenSubKey("moved"), "  ");
                Console.WriteLine("Moved source key gone: " + (root.OpenSubKey("copy") == null));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(ExampleRoot);
            }
        }

        private static void Print(RegistryKey key, string indent)
        {
            Console.WriteLine(indent + key.Name);
            foreach (string name in key.GetValueNames())
            {
                object data = key.GetValue(name);
                // Multi-string data comes back as string[], whose ToString gives only the type
                // name, so the lines are joined instead: the source prints lines as first, second.
                string text = data is string[] lines ? string.Join(", ", lines) : data.ToString();
                Console.WriteLine(indent + "  " + name + " (" + key.GetValueKind(name) + ") = " + text);
            }

            // Subkeys print depth first, each level indented two more spaces, so child's name
            // appears four spaces in and its value six.
            foreach (string name in key.GetSubKeyNames())
                Print(key.OpenSubKey(name), indent + "  ");
        }
    }
}
