/*
 * Exercises the ClickToGet model and view models against a small SQLite database that the static
 * constructor builds where BddModel opens it. The data holds a repeated part code, one table with
 * packages 0603 and 0805, and two views over it, one left empty by WHERE 0, so the tests can check
 * first-match lookup, view listing, package filtering and a missing view.
 */
using ClickToGet.Model;
using ClickToGet.ViewModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    public class ClickToGetTests
    {
        /// <summary>
        /// The components database stands where BddModel opens it; on Linux its UNC path is a file name in the
        /// working folder.
        /// </summary>
        private const string fileName = @"\\dbserver.example\Projets\_Ressources\Databook\ComponentsDB.db";

        static ClickToGetTests()
        {
            // Each run rebuilds the file from nothing; without the delete the CREATE TABLE
            // statements would fail on a file left by an earlier run.
            File.Delete(fileName);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + fileName + ";Version=3;", true))
            {
                conn.Open();
                // The third As400Data row repeats code 123456 with another label, which the first
                // test uses to show which row wins.
                new SQLiteCommand(
                    "CREATE TABLE As400Data (CODE_COMPOSANT TEXT, LIBELLE_COMPOSANT TEXT);" +
                    "INSERT INTO As400Data VALUES ('123456', 'RES 10K 0603'), ('123456A', 'CAP 100N 0805'), ('123456', 'RES 10K OLD');" +
                    "CREATE TABLE Parts (Name TEXT, Package TEXT);" +
                    "INSERT INTO Parts VALUES ('R1', '0603'), ('R2', '0805'), ('R3', '0603');" +
                    "CREATE VIEW Resistors AS SELECT * FROM Parts;" +
                    "CREATE VIEW Capacitors AS SELECT * FROM Parts WHERE 0;", conn).ExecuteNonQuery();
            }
        }

        [Fact]
        public void DescriptionsKeepTheFirstOfARepeatedCodeAndNullForAnUnknownOne()
        {
            BddModel model = new BddModel();

            // Code 123456 has two rows and the first inserted label is expected.
            Assert.Equal("RES 10K 0603", model.GetDescription("123456"));
            // 123456A differs from 123456 only by a suffix, so the test expects an exact match
            // rather than a prefix match.
            Assert.Equal("CAP 100N 0805", model.GetDescription("123456A"));
            Assert.Null(model.GetDescription("999999"));
        }

        [Fact]
        public void BrowserListsViewsAndFiltersRowsByPackage()
        {
            BddViewModel browser = new ViewModelLocator().BddViewModel;

            // Capacitors comes first although Resistors was created first, so names are expected
            // in sorted order, and the base table Parts is expected to be left out.
            Assert.Equal(new[] { "Capacitors", "Resistors" }, browser.TablesList);

            browser.TableSelected = "Resistors";
            Assert.Equal(3, browser.DbCollection.Rows.Count);
            // 0603 is on both R1 and R3 but is expected once, after the _All Packages entry.
            Assert.Equal(new[] { "_All Packages", "0603", "0805" }, browser.CasesList);

            browser.CaseSelected = "0805";
            // Only R2 has package 0805, so exactly one row is expected.
            Assert.Equal("R2", Assert.Single(browser.DbCollection.Select())["Name"]);
        }

        [Fact]
        public void BrowserShowsAnEmptyGridForAMissingTable()
        {
            BddViewModel browser = new ViewModelLocator().BddViewModel;

            // No view has this name; the test expects no exception, an empty grid and only the
            // _All Packages entry.
            browser.TableSelected = "Missing";

            Assert.Empty(browser.DbCollection.Rows);
            Assert.Equal(new[] { "_All Packages" }, browser.CasesList);
        }

        [Fact]
        public void SearchSuggestionsReachTheViewAlreadyFilled()
        {
            BOMViewModel bom = new BOMViewModel();
            string[] shown = null;
            // Setting Search does not wait for the suggestions, so the test blocks on this event
            // until the property is replaced.
            ManualResetEvent replaced = new ManualResetEvent(false);
            bom.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SearchSuggested")
                {
                    // Copying at notification time proves the list was already filled when it was
                    // handed over, not filled afterwards.
                    shown = bom.SearchSuggested.ToArray();
                    replaced.Set();
                }
            };

            bom.Search = "123456";

            // Fails after five seconds instead of hanging if the notification never comes.
            Assert.True(replaced.WaitOne(5000));
            Assert.Equal(new[] { "Test1", "Test2", "Test3" }, shown);
        }

        [Fact]
        public void DocumentSearchUrlCarriesThePartNumber()
        {
            // The & on both sides ensure the whole code fills the SRC_V1 parameter.
            Assert.Contains("&SRC_V1=123456A&", new GED { CodeArticle = "123456A" }.GetXimmURL);
        }
    }
}
