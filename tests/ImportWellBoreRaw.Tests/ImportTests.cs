/*
 * Each test writes fixed-width input into a fresh temporary folder, runs the built program there
 * and checks the resulting tables by querying PostgreSQL directly. Line and Well build the input
 * lines, Run starts the program and returns its exit code, and Query returns each row as an array
 * of strings. All tests share one database, so each assertion sees whatever the last run left in
 * the tables.
 */
using System.Diagnostics;
using Npgsql;
using Xunit;

namespace AlnoNor.ETL.Texas.ImportWellBoreRaw.Tests
{
    // Runs the built program as its users do, in a working folder of its own, against the SQL
    // Server stand-in that stubs/SqlServer/start.sh started, then reads the tables from PostgreSQL.
    public class ImportTests
    {
        const string Api1 = "00301234";
        const string Api2 = "13501111";
        static readonly string[] Tables = { "WellBoreTechnicalDataRootSegment", "WellBoreTechnicalDataFormsFile",
            "OldLocationSegment", "NewLocationSegment", "WellBoreCompletionInfoSegment" };

        // A line of the given record type and length: a different character at each position (the
        // pattern repeats every 64), with the given texts laid over it.
        static string Line(string type, int length, params (int At, string Text)[] fields)
        {
            // Position i holds '0' + i % 64, so positions 2 and 66 both hold '2', and any
            // substring shows where it came from.
            char[] line = Enumerable.Range(0, length).Select(i => (char)('0' + i % 64)).ToArray();
            // The type goes on first, so a field placed at position 0 would overwrite it.
            foreach (var (at, text) in fields.Prepend((0, type)))
                text.CopyTo(0, line, at, text.Length);
            return new string(line);
        }

        // Each record but the root carries its well's API in a field of its own, to be compared with
        // the API column.
        static string[] Well(string api)
        {
            // One well in the order 01, 02 oil, 02 gas, 03, 12, 13; the 13 record's text contains
            // a single quote.
            return new[] { Line("01", 158, (2, api)), Line("02", 165, (2, "O"), (27, api)),
                Line("02", 165, (2, "G"), (27, api)), Line("03", 99, (2, api)), Line("12", 41, (2, api)),
                Line("13", 152, (11, api + " O'NEIL")) };
        }

        static int Run(string[] lines)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(folder, "DataFile"));
            File.WriteAllLines(Path.Combine(folder, "DataFile", "dbf900.txt"), lines);
            // Maps the test's output folder to the matching folder under src, so both projects
            // must build to parallel paths.
            string program = Path.Combine(AppContext.BaseDirectory.Replace(
                Path.Combine("tests", "ImportWellBoreRaw.Tests"), "src"), "ImportWellBoreRaw.dll");
            var start = new ProcessStartInfo("dotnet", new[] { program }) { WorkingDirectory = folder, RedirectStandardError = true };
            using Process process = Process.Start(start);
            // Standard error is read to the end before waiting, so a full pipe cannot block the
            // child process.
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            Directory.Delete(folder, true);
            return process.ExitCode;
        }

        static List<string[]> Query(string sql, params object[] values)
        {
            using var conn = new NpgsqlConnection(Postgres.ConnectionString);
            conn.Open();
            using var cmd = new NpgsqlCommand(sql, conn);
            foreach (object value in values)
                cmd.Parameters.Add(new NpgsqlParameter { Value = value });
            using NpgsqlDataReader reader = cmd.ExecuteReader();
            var rows = new List<string[]>();
            while (reader.Read())
                rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))).ToArray());
            return rows;
        }

        [Fact]
        public void ImportsEveryRecordTypeUnderTheApiOfTheRootAbove()
        {
            // Index 0 is an 03 record before any root; indexes 1 to 6 are Api1's well; a 99 record
            // sits between the two wells.
            string[] lines = Well(Api1).Prepend(Line("03", 99, (2, "        "))).Append(Line("99", 20))
                .Concat(Well(Api2)).ToArray();
            for (int run = 0; run < 2; run++)
            {
                Assert.Equal(0, Run(lines));
                // Root 2, 03 records 3 (the leading one included), 12 and 13 one per well, 02 two
                // per well. The 99 line adds no row, and a second run leaves the same counts
                // instead of doubling them.
                Assert.Equal(new[] { "2", "3", "2", "2", "4" }, Tables.Select(t => Query($"SELECT count(*) FROM {t}")[0][0]));
                // Every row in every table carries the same InsertDate and Status 0.
                Assert.Equal(new[] { "1", "0", "0" }, Query("SELECT count(DISTINCT InsertDate), min(Status), max(Status) FROM ("
                    + string.Join(" UNION ALL ", Tables.Select(t => $"SELECT Status, InsertDate FROM {t}")) + ") AS r")[0]);
            }

            // The 03 record that comes before any root is stored with an empty API.
            Assert.Equal(new[] { "", Api1, Api2 }, Query("SELECT API FROM WellBoreTechnicalDataFormsFile ORDER BY API").Select(r => r[0]));
            foreach (string own in new[] { "WellBoreTechnicalDataFormsFile WHERE API <> trim(WBFILEKEY)",
                "OldLocationSegment WHERE API <> WBLEASENAME", "NewLocationSegment WHERE API <> left(WBSURVEY, 8)",
                "WellBoreCompletionInfoSegment WHERE API <> left(Filler1, 8)" })
                Assert.Equal("0", Query("SELECT count(*) FROM " + own)[0][0]);

            // lines[5] is Api1's 12 record; its columns joined in order equal the line from
            // position 2 on.
            string old = lines[5];
            // The fields, in column order, tile the line with no gap or overlap.
            Assert.Equal(old.Substring(2), string.Concat(Query("SELECT WBLEASENAME, WBSECBLKSURVEYLOC, FILLER1, "
                + "WBWELLLOCMILES, WBWELLLOCDIRECTION, WBWELLLOCNEARESTTOWN, FILLER2, WBDISTFROMSURVEYLINES, "
                + "WBDISTDIRECTNEARWELL FROM OldLocationSegment WHERE API = $1", Api1).Single()));

            List<string[]> completions = Query("SELECT WBOilCode, WBOilDist, WBOilLseNbr, WBOilWellNbr, WBGasCode, WBGasRrcID "
                + "FROM WellBoreCompletionInfoSegment WHERE API = $1 ORDER BY WBOilCode", Api1);
            // Rows sorted by WBOilCode put the gas record first; it fills only the gas columns,
            // and WBGasRrcID holds characters 3 to 8 of lines[3].
            Assert.Equal(new[] { "", "", "", "", "G", lines[3].Substring(3, 6) }, completions[0]);
            Assert.Equal(new[] { "O", lines[2].Substring(3, 2), lines[2].Substring(5, 5), lines[2].Substring(10, 6), "", "" }, completions[1]);

            // WBSURVEY holds 55 characters from position 11 of the 13 record, quote included.
            Assert.Equal(lines[6].Substring(11, 55), Query("SELECT WBSURVEY FROM NewLocationSegment WHERE API = $1", Api1)[0][0]);
        }

        [Fact]
        public void StopsAtAShortLineKeepingTheBatchSentBeforeIt()
        {
            string root = Line("01", 158, (2, Api1));
            // 5000 full roots, then a root one character short of 158, then one more full root.
            string[] lines = Enumerable.Repeat(root, 5000).Append(root.Substring(0, 157)).Append(root).ToArray();

            Assert.NotEqual(0, Run(lines));
            // Only the 5000 rows before the short line remain; the root after it is never stored.
            Assert.Equal("5000", Query("SELECT count(*) FROM WellBoreTechnicalDataRootSegment")[0][0]);
        }
    }
}
