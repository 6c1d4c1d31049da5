/*
 * Checks how DrillThroughFileManager parses the drill-through XML in the add-in's application data
 * folder into its cube list and its table list. WithFiles writes the main file, and optionally the
 * file a redirection points to, then re-reads, runs the check and restores the folder. The
 * manager's lists are static and shared, so each check has to run after its own read and before
 * the next write.
 */
using System.IO;
using System.Linq;
using FPMXLClient.Common;
using Xunit;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which matters here because every
    /// class in it uses the same DrillThrough.xml and the same static lists.
    /// </summary>
    [Collection("AddIn")]
    public class DrillThroughFileTests
    {
        /// <summary>
        /// Every document these tests write starts with this root element and namespace and ends
        /// with the closing DrillThroughToApplication tag.
        /// </summary>
        private const string Header = "<DrillThroughToApplication xmlns=\"http://xml.sap.com/2010/02/bpc\">";

        /// <summary>
        /// Both the main file and the redirection target go in this folder, so a bare name such as
        /// DrillThroughOther.xml in a Redirection element finds the file written here.
        /// </summary>
        private static string FilePath(string name)
        {
            return Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, name);
        }

        private static void WithFiles(string mainFile, string otherFile, System.Action check)
        {
            // The folder may be missing on a fresh profile; CreateDirectory does nothing when it
            // already exists.
            Directory.CreateDirectory(FPMXlConst.ApplicationDataBaseFolderPath);
            string main = FilePath("DrillThrough.xml"), other = FilePath("DrillThroughOther.xml");
            // Keeps the file that was already there so the finally block can put it back; null
            // means there was none, and the test's file is deleted instead.
            string saved = File.Exists(main) ? File.ReadAllText(main) : null;
            try
            {
                File.WriteAllText(main, mainFile);
                if (otherFile != null)
                {
                    File.WriteAllText(other, otherFile);
                }

                // The read comes after both writes, so a redirection in the main file finds its
                // target already on disk.
                DrillThroughFileManager.ReadDrillThroughFileFromXsd();
                check();
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this line also runs when no
                // other file was written.
                File.Delete(other);
                if (saved == null)
                {
                    File.Delete(main);
                }
                else
                {
                    File.WriteAllText(main, saved);
                }
            }
        }

        [Fact]
        public void TheFileListsTheDrillThroughsThatHaveANameAndAQuery()
        {
            // One table entry and two cube entries; the cube entry without an MDXQuery is expected
            // to be skipped, so each list ends with a single item.
            WithFiles(Header + "<DrillThroughList>"
                + "<DrillThroughToSAPTableInfo><DisplayName>Orders</DisplayName><Query><Table>VBAK</Table><MaxRows>50</MaxRows>"
                + "<Fields><Field>VBELN</Field></Fields><Filters><Filter>A = 1</Filter><Filter>B = 2</Filter></Filters></Query></DrillThroughToSAPTableInfo>"
                + "<DrillThroughToCubeInfo><MDXQuery>SELECT FROM [Sales]</MDXQuery><DisplayName>Detail</DisplayName></DrillThroughToCubeInfo>"
                + "<DrillThroughToCubeInfo><DisplayName>No query</DisplayName></DrillThroughToCubeInfo>"
                + "</DrillThroughList></DrillThroughToApplication>", null, () =>
            {
                var cube = Assert.Single(DrillThroughFileManager.DrillThroughToCubeList);
                Assert.Equal("Detail", cube.Name);
                Assert.Equal("SELECT FROM [Sales]", cube.Query);

                var table = Assert.Single(DrillThroughFileManager.DrillThroughToSAPList);
                Assert.Equal("Orders", table.Name);
                Assert.Equal(50, table.Query.NbRowsMax);
                Assert.Equal(new[] { "VBELN" }, table.Query.Fields.ToArray());
                // The Filter elements are joined with " AND ": "A = 1" and "B = 2" give "A = 1 AND
                // B = 2".
                Assert.Equal("A = 1 AND B = 2", table.Query.Filter);
            });
        }

        [Fact]
        public void ARedirectionReadsTheOtherFileAndAMissingOneReadsNothing()
        {
            string other = Header + "<DrillThroughList><DrillThroughToCubeInfo><MDXQuery>Q</MDXQuery><DisplayName>Redirected</DisplayName>"
                + "</DrillThroughToCubeInfo></DrillThroughList></DrillThroughToApplication>";

            // The main file holds only a Redirection, so the one cube read has to come from
            // DrillThroughOther.xml.
            WithFiles(Header + "<Redirection><File>DrillThroughOther.xml</File></Redirection></DrillThroughToApplication>", other,
                () => Assert.Equal("Redirected", Assert.Single(DrillThroughFileManager.DrillThroughToCubeList).Name));
            // A redirection to a missing file gives an empty list, not an exception; because
            // WithFiles re-reads, the entry from the previous call is gone.
            WithFiles(Header + "<Redirection><File>Missing.xml</File></Redirection></DrillThroughToApplication>", null,
                () => Assert.Empty(DrillThroughFileManager.DrillThroughToCubeList));
        }
    }
}
