/*
 * Tests the XML import path without any UI. Each test writes an export text to a temporary file,
 * reads it back through Serializer.Deserialize, and inspects the table, row and col objects it
 * returns. Two tests then pass a deserialized table, or null, to a new Device, calling CopyFrom
 * before loadwithZero, and compare its per-column string arrays. The tests share nothing but the
 * constant export text.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace multi_daq.Tests
{
    // The parts of Load that need no WPF: Serializer.Deserialize, then CopyFrom and loadwithZero on its tables
    public class LoaderTests
    {
        /// <summary>
        /// One export with two tables. MEASURES_multi has two rows, and the second has an empty
        /// comment col. DEVICE1 has one row whose ten cols match the ten Device fields checked
        /// below.
        /// </summary>
        const string export =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<export-database name=\"multi\">\n" +
            "  <table name=\"MEASURES_multi\">\n" +
            "    <row><col name=\"_id\">1</col><col name=\"date\">2020-01-02</col><col name=\"comment\">first</col>" +
            "<col name=\"freq\">100</col><col name=\"unit\">kN</col><col name=\"trigger\">0</col><col name=\"sum\">3.5</col>" +
            "<col name=\"data_numberSum\">2</col><col name=\"data\">[1.0,2.5]</col></row>\n" +
            "    <row><col name=\"_id\">2</col><col name=\"date\">2020-01-03</col><col name=\"comment\"></col>" +
            "<col name=\"freq\">50</col><col name=\"unit\">kN</col><col name=\"trigger\">0</col><col name=\"sum\">0.0</col>" +
            "<col name=\"data_numberSum\">2</col><col name=\"data\">[0.0,0.0]</col></row>\n" +
            "  </table>\n" +
            "  <table name=\"DEVICE1\">\n" +
            "    <row><col name=\"_id\">1</col><col name=\"device\">S1</col><col name=\"cal_date\">2019-05-01</col>" +
            "<col name=\"data_number\">2</col><col name=\"max\">2.5</col><col name=\"natR\">1</col><col name=\"dispConv\">1</col>" +
            "<col name=\"data\">[1.0,2.5]</col><col name=\"lastX\">2</col><col name=\"color\">-65536</col></row>\n" +
            "  </table>\n" +
            "</export-database>\n";

        static Xml2CSharp.Exportdatabase deserialize(string text)
        {
            // Deserialize takes a path rather than text, so the text goes through a temporary
            // file. The finally block deletes that file even when reading throws.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                return Xml2CSharp.Serializer.Deserialize(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        static string col(Xml2CSharp.Row row, string name)
        {
            // First throws when no col has that name, so a missing column fails the test instead
            // of yielding null.
            return row.Col.First(x => x.Name == name).Text;
        }

        [Fact]
        public void Deserialize_gives_the_tables_rows_and_cols_that_Load_reads()
        {
            Xml2CSharp.Exportdatabase db = deserialize(export);

            // Tables come back in document order, which is what lets the test take MEASURES_multi
            // as Table[0].
            Assert.Equal(new[] { "MEASURES_multi", "DEVICE1" }, db.Table.Select(t => t.Name));
            Xml2CSharp.Table measures = db.Table[0];
            Assert.Equal(2, measures.Row.Count);
            // Cols keep document order and their raw text, so numbers and the bracketed data list
            // stay unparsed strings.
            Assert.Equal(new[] { "1", "2020-01-02", "first", "100", "kN", "0", "3.5", "2", "[1.0,2.5]" },
                measures.Row[0].Col.Select(c => c.Text));
            Assert.Equal("2", col(measures.Row[1], "_id"));
            Assert.Null(col(measures.Row[1], "comment"));      // Load turns it into ""
        }

        /// <summary>
        /// The second input is well-formed XML, but its root is database rather than
        /// export-database. Both inputs must give null instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("not xml at all")]
        [InlineData("<?xml version=\"1.0\"?><database><table name=\"MEASURES_multi\"/></database>")]
        public void Deserialize_gives_null_for_a_wrong_structure(string text)
        {
            Assert.Null(deserialize(text));                    // Load shows "Import xml failed. Wrong structure."
        }

        [Fact]
        public void CopyFrom_copies_row_i_and_loadwithZero_fills_a_missing_one()
        {
            Xml2CSharp.Table table = deserialize(export).Table[1];
            ReadedData.Device device = new ReadedData.Device();

            // Row 0 is DEVICE1's only row. After loadwithZero, each field array holds two entries:
            // the copied value followed by "0".
            device.CopyFrom(table, 0);
            device.loadwithZero(table);

            Assert.Equal(new[] { "1", "0" }, device._id);
            Assert.Equal(new[] { "S1", "0" }, device.device);
            Assert.Equal(new[] { "2019-05-01", "0" }, device.cal_date);
            Assert.Equal(new[] { "2", "0" }, device.data_number);
            Assert.Equal(new[] { "2.5", "0" }, device.max);
            Assert.Equal(new[] { "1", "0" }, device.natR);
            Assert.Equal(new[] { "1", "0" }, device.dispConv);
            Assert.Equal(new[] { "[1.0,2.5]", "0" }, device.data);
            Assert.Equal(new[] { "2", "0" }, device.lastX);
            Assert.Equal(new[] { "-65536", "0" }, device.color);
        }

        [Fact]
        public void CopyFrom_and_loadwithZero_add_nothing_without_a_table()
        {
            ReadedData.Device device = new ReadedData.Device();

            // With a null table, both calls must return without throwing and leave the arrays
            // empty.
            device.CopyFrom(null, 0);
            device.loadwithZero(null);

            Assert.Empty(device._id);
            Assert.Empty(device.color);
        }
    }
}
