/*
 * Checks RegistryIO's copy and move against a small tree built under the current user's hive. The
 * tree holds string, DWord, multi-string and expand-string values, plus a child key with a QWord.
 * Each test creates the test root, builds the source, runs the operation into a sibling key and
 * checks the result with AssertTree. It then deletes the whole root in finally, so a failed
 * assertion leaves nothing behind. Parallel runs are turned off for the assembly because these
 * tests share fixed registry keys.
 */
using Microsoft.Win32;
using Right_Click_Editor_IE;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class RegistryIOTests
    {
        private const string TestRoot = @"Software\right_click_editor_ie_tests";

        private static RegistryKey BuildSource(RegistryKey root)
        {
            RegistryKey source = root.CreateSubKey("source");
            source.SetValue("text", "hello", RegistryValueKind.String);
            source.SetValue("number", 42, RegistryValueKind.DWord);
            source.SetValue("lines", new[] { "a", "b" }, RegistryValueKind.MultiString);
            // Stored unexpanded, so AssertTree reads it with DoNotExpandEnvironmentNames to see
            // %HOME% rather than an expanded path.
            source.SetValue("path", @"%HOME%\bin", RegistryValueKind.ExpandString);
            source.CreateSubKey("child").SetValue("count", 7L, RegistryValueKind.QWord);
            return source;
        }

        /// <summary>
        /// Kinds are checked apart from data because String and ExpandString both read back as
        /// plain strings.
        /// </summary>
        private static void AssertTree(RegistryKey key)
        {
            Assert.Equal("hello", key.GetValue("text"));
            Assert.Equal(RegistryValueKind.String, key.GetValueKind("text"));
            Assert.Equal(42, key.GetValue("number"));
            Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("number"));
            Assert.Equal(new[] { "a", "b" }, key.GetValue("lines"));
            Assert.Equal(RegistryValueKind.MultiString, key.GetValueKind("lines"));
            Assert.Equal(@"%HOME%\bin", key.GetValue("path", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
            Assert.Equal(RegistryValueKind.ExpandString, key.GetValueKind("path"));
            RegistryKey child = key.OpenSubKey("child");
            Assert.Equal(7L, child.GetValue("count"));
            Assert.Equal(RegistryValueKind.QWord, child.GetValueKind("count"));
        }

        [Fact]
        public void CopyCarriesValuesWithTheirKindsAndNestedSubkeys()
        {
            RegistryKey root = Registry.CurrentUser.CreateSubKey(TestRoot);
            try
            {
                RegistryIO.registry_copy(BuildSource(root), root.CreateSubKey("copy"));

                AssertTree(root.OpenSubKey("copy"));
                // The source is checked too, showing that copying leaves it untouched.
                AssertTree(root.OpenSubKey("source"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(TestRoot);
            }
        }

        [Fact]
        public void MoveLeavesTheTreeAtTheDestinationAndDeletesTheSource()
        {
            RegistryKey root = Registry.CurrentUser.CreateSubKey(TestRoot);
            try
            {
                bool moved = RegistryIO.registry_move(BuildSource(root), root.CreateSubKey("moved"));

                Assert.True(moved);
                AssertTree(root.OpenSubKey("moved"));
                // OpenSubKey returns null for an absent key, so this proves the source was
                // deleted.
                Assert.Null(root.OpenSubKey("source"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(TestRoot);
            }
        }
    }
}
