/*
 * Loads a fixed-width text file of well-bore records into five SQL Server tables, replacing
 * whatever those tables held before. Main empties the tables through DeleteData and then reads the
 * file line by line. The first two characters of each line pick one of five parsers, and each
 * parser slices the line at fixed offsets and appends one INSERT statement to a SQL string shared
 * by ref. Main counts the appended statements and periodically passes the accumulated text to
 * SaveData, which runs it in one transaction; anything left over is saved after the loop. The API
 * value taken from a "01" line is carried forward to every following record until the next "01"
 * line.
 */
using AlnoNor.ETL.Shared;
using System;
using System.IO;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace AlnoNor.ETL.Texas.ImportWellBoreRaw
{
    class Program
    {
        /// <summary>
        /// Record-type codes compared with the first two characters of each line. A line whose
        /// prefix matches none of them is read and skipped, without producing an INSERT and without
        /// being counted.
        /// </summary>
        const string TABLE_TYPE_WELLBORETECHNICALDATAROOTSEGMENT = "01";
        const string TABLE_TYPE_WELLBORETECHNICALDATAFORMSFILE = "03";
        const string TABLE_TYPE_WELLBOREOLDLOCATIONSEGMENT = "12";
        const string TABLE_TYPE_WELLBORENEWLOCATIONSEGMENT = "13";
        const string TABLE_TYPE_WELLBORECOMPLETIONINFORMATIONSEGMENT = "02";
        static void Main(string[] args)
        {
            // Starts empty, so any record that appears before the first "01" line passes an empty
            // API to its parser.
            string strAPI = "";
            // Resolved against the process working directory rather than the executable's folder,
            // so the program must be started from a directory that contains DataFile.
            string strFullFileName = Path.Combine(Environment.CurrentDirectory, "DataFile", "dbf900.txt");

            using StreamReader streamReader = new StreamReader(strFullFileName);

            // Looked up by name in the application configuration; if the entry is absent, the
            // indexer returns null and reading ConnectionString throws before any table is
            // touched.
            string strConn = ConfigurationManager.ConnectionStrings["vNextDW_TXWellBoreRawConnString"].ConnectionString;

            using (SqlConnection conn1 = new SqlConnection(strConn))
            {
                conn1.Open();
                // Truncation runs before the first line is read. A run that fails later leaves the
                // tables holding only the batches that were already committed.
                DeleteData(conn1);

                // Shared batch buffer: each parser appends to it through ref and never clears it;
                // only Main resets it after a save.
                string sql = "";
                // Counts recognized records since the last flush. It starts at 0 here but is reset
                // to 1 after each flush, which changes the size of later batches (see the flush
                // test below).
                int batchCnt = 0;
                // Taken once, so every row from this run carries the same InsertDate. The parsers
                // embed it in the ISO 8601 form ("s"), which SQL Server converts whatever the
                // process culture.
                DateTime insertDate = DateTime.Now;
                while (!streamReader.EndOfStream)
                {
                    string line = streamReader.ReadLine();
                    // Throws on any line shorter than two characters, including a blank line, and
                    // that ends the whole run with the current batch unsaved.
                    string recordType = line.Substring(0, 2);

                    // Checked before the switch so that the root record itself and every later
                    // non-root record receive these eight characters (positions 2 to 9) as their
                    // API, until another "01" line replaces them.
                    if(recordType == TABLE_TYPE_WELLBORETECHNICALDATAROOTSEGMENT)
                        strAPI = line.Substring(2, 8);
                    // An unmatched prefix adds nothing and does not increment batchCnt, but the
                    // flush test below still runs for that line.
                    switch (recordType)
                    {
                        case TABLE_TYPE_WELLBORETECHNICALDATAROOTSEGMENT:
                            ProcessWellBoreTechnicalDataRootSegment(strAPI, line, insertDate, conn1, ref sql);
                            batchCnt++;
                            break;
                        case TABLE_TYPE_WELLBORETECHNICALDATAFORMSFILE:
                            ProcessWellBoreTechnicalDataFormsSegment(strAPI, line, insertDate, conn1, ref sql);
                            batchCnt++;
                            break;
                        case TABLE_TYPE_WELLBOREOLDLOCATIONSEGMENT:
                            ProcessWellBoreOldLocationSegment(strAPI, line, insertDate, conn1, ref sql);
                            batchCnt++;
                            break;
                        case TABLE_TYPE_WELLBORENEWLOCATIONSEGMENT:
                            ProcessWellBoreNewLocationSegment(strAPI, line, insertDate, conn1, ref sql);
                            batchCnt++;
                            break;
                        case TABLE_TYPE_WELLBORECOMPLETIONINFORMATIONSEGMENT:
                            ProcessWellBoreCompletionInformationSegment(strAPI, line, insertDate, conn1, ref sql);
                            batchCnt++;
                            break;

                    }

                    // Math.DivRem returns the quotient and writes the remainder to its out
                    // argument, so iRemainder holds batchCnt % 5000. The test below is therefore
                    // true whenever the count is a multiple of 5000, including 0.
                    int iRemainder = 0;
                    Math.DivRem(batchCnt, 5000, out iRemainder);
                    // Trace: the first flush fires when batchCnt goes from 0 to 5000, after 5000
                    // records. After the reset to 1, the next flush fires after 4999 more records.
                    // If the very first line is unrecognized, batchCnt is still 0, so SaveData
                    // receives an empty string and does nothing, yet batchCnt is still set to 1.
                    if (iRemainder == 0)
                    {
                        SaveData(sql, conn1);
                        // Because the counter is reset to 1 and not 0, the remainder cannot be 0
                        // again until 4999 further records have been appended.
                        batchCnt = 1;
                        sql = "";
                    }
                }

                // Saves the final partial batch; without this step, every record after the last
                // multiple-of-5000 flush would be lost.
                if (sql.Length > 0)
                {
                    SaveData(sql, conn1);
                 }
            }
        }

        /// <summary>
        /// Empties the five target tables one after another through a single reused command. The
        /// table names must match those used by the INSERT statements in the parsers. No
        /// transaction wraps these calls, so an error part of the way through leaves the earlier
        /// tables empty and the later ones unchanged.
        /// </summary>
        static private void DeleteData(SqlConnection sourceConn)
        {
            SqlCommand cmd = new SqlCommand("TRUNCATE TABLE WellBoreTechnicalDataRootSegment",
                                       sourceConn);
            cmd.CommandType = CommandType.Text;
            // A timeout of 0 removes the time limit, so a slow truncate cannot fail on timeout.
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
            cmd.CommandText = "TRUNCATE TABLE WellBoreTechnicalDataFormsFile";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "TRUNCATE TABLE OldLocationSegment";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "TRUNCATE TABLE NewLocationSegment";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "TRUNCATE TABLE WellBoreCompletionInfoSegment";
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Sends a whole batch of concatenated INSERT statements as one command inside one
        /// transaction, so either every statement in the batch is committed or none of them is. On
        /// failure, it rolls back and rethrows; the exception leaves Main and ends the run, while
        /// earlier batches remain committed.
        /// </summary>
        static private void SaveData(string sql, SqlConnection sourceConn)
        {
            // This guard makes calls with an empty buffer harmless, as happens when the flush test
            // fires while batchCnt is still 0.
            if (!string.IsNullOrWhiteSpace(sql))
            {
                SqlTransaction trx = sourceConn.BeginTransaction();
                try
                {
                    // The command has to carry the transaction, because SqlClient refuses to run a
                    // command on a connection that has a pending local transaction unless the
                    // command is enlisted in it.
                    SqlCommand cmd = new SqlCommand(sql, sourceConn, trx);
                    cmd.CommandType = CommandType.Text;
                    // No time limit, since one batch can hold thousands of INSERT statements.
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                    trx.Commit();
                }
                catch (Exception ex)
                {
                    trx.Rollback();
                    throw ex;

                }
            }
        }

        /// <summary>
        /// Parses a "01" root line into the root table. The line must be at least 158 characters
        /// long, because the last field starts at 157 with length 1; a shorter line makes Substring
        /// throw. The county and unique parts of the API are stored as separate columns taken from
        /// positions 2 to 4 and 5 to 9.
        /// </summary>
        static private void ProcessWellBoreTechnicalDataRootSegment(string api, string line, DateTime insertDate, SqlConnection cn, ref string sql)
        {
            // Each Substring call takes a zero-based start and a length, and each field begins
            // where the previous one ends, for example 2+3=5 and 5+5=10. Values are kept as raw
            // text with any padding; nothing is trimmed or converted.
            string RRCTapeRecordId = line.Substring(0, 2);
            string WBAPICounty = line.Substring(2, 3);
            string WBAPIUnique = line.Substring(5, 5);
            string WBNxtAvailSuffix = line.Substring(10, 2);
            string WBNxtAvailHoleChgeNbr = line.Substring(12, 2);
            string WBFieldDistrict = line.Substring(14, 2);
            string WBResCntyCode = line.Substring(16, 3);
            string WBOrigComplCC = line.Substring(19, 1);
            string WBOrigComplCent = line.Substring(20, 2);
            string WBOrigComplYY = line.Substring(22, 2);
            string WBOrigComplMM = line.Substring(24, 2);
            string WBOrigComplDD = line.Substring(26, 2);
            string WBTotalDepth = line.Substring(28, 5);
            string WBValidFluidLevel = line.Substring(33, 5);
            string WBCertRevokedCC = line.Substring(38, 2);
            string WBCertRevokedYY = line.Substring(40, 2);
            string WBCertRevokedMM = line.Substring(42, 2);
            string WBCertRevokedDD = line.Substring(44, 2);
            string WBCertificationDenialCC = line.Substring(46, 2);
            string WBCertificationDenialYY = line.Substring(48, 2);
            string WBCertificationDenialMM = line.Substring(50, 2);
            string WBCertificationDenialDD = line.Substring(52, 2);
            string WBDenialReasonFlag = line.Substring(54, 1);
            string WBErrorAPIAssigneCode = line.Substring(55, 1);
            string WBReferCorrectAPINbr = line.Substring(56, 8);
            string WBDummyAPINumber = line.Substring(64, 8);
            string WBDateDummyReplaced = line.Substring(72, 8);
            string WBNewestDrlPmtNbr = line.Substring(80, 6);
            string WBCancelExpireCode = line.Substring(86, 1);
            // Filler positions are copied into their own columns as well, so the column list
            // follows the record layout without gaps.
            string Filler = line.Substring(87, 1);
            string WBExcept13A = line.Substring(88, 1);
            string WBFreshWaterFlag = line.Substring(89, 1);
            string WBPlugFlag = line.Substring(90, 1);
            string WBPreviousAPINbr = line.Substring(91, 8);
            string WBCompletionDataInd = line.Substring(99, 1);
            string WBHistDateSourceFlag = line.Substring(100, 1);
            string Filler2 = line.Substring(101, 1);
            string WBEx14B2Count = line.Substring(102, 2);
            string WBDesignationHB1975Flag = line.Substring(104, 1);
            string WBDesignationEffecCC = line.Substring(105, 2);
            string WBDesignationEffecYY = line.Substring(107, 2);
            string WBDesignationEffecMM = line.Substring(109, 2);
            string WBDesignationRevisedCC = line.Substring(111, 2);
            string WBDesignationRevisedYY = line.Substring(113, 2);
            string WBDesignationRevisedMM = line.Substring(115, 2);
            string WBDesignationLetterCC = line.Substring(117, 2);
            string WBDesignationLetterYY = line.Substring(119, 2);
            string WBDesignationLetterMM = line.Substring(121, 2);
            string WBDesignationLetterDD = line.Substring(123, 2);
            string WBCertificationEffectCC = line.Substring(125, 2);
            string WBCertificationEffectYY = line.Substring(127, 2);
            string WBCertificationEffectMM = line.Substring(129, 2);
            string WBWaterLandCode = line.Substring(131, 1);
            string WBTotalBondedDepth = line.Substring(132, 6);
            string WBOverrideEstPlugCost = line.Substring(138, 7);
            string WBShutInYear = line.Substring(145, 4);
            string WBShutInMonth = line.Substring(149, 2);
            string WBOverrideBondedDepth = line.Substring(151, 6);
            string WBSubjTo14B2Flag = line.Substring(157, 1);

            // Each value must line up one to one with the column list above. Status is the
            // unquoted literal 0, and InsertDate is wrapped in quotes by hand because it does not
            // pass through FormatSqlString. The leading and trailing spaces keep statements apart
            // once they are concatenated into one batch.
            sql = sql + @" INSERT INTO WellBoreTechnicalDataRootSegment(Status, RRCTapeRecordId, WBAPICounty, WBAPIUnique, WBNxtAvailSuffix,
                        WBNxtAvailHoleChgeNbr, WBFieldDistrict, WBResCntyCode, WBOrigComplCC, WBOrigComplCent, WBOrigComplYY, WBOrigComplMM,
                        WBOrigComplDD, WBTotalDepth, WBValidFluidLevel, WBCertRevokedCC, WBCertRevokedYY, WBCertRevokedMM, WBCertRevokedDD, 
                        WBCertificationDenialCC, WBCertificationDenialYY, WBCertificationDenialMM, WBCertificationDenialDD, WBDenialReasonFlag,
                        WBErrorAPIAssigneCode, WBReferCorrectAPINbr, WBDummyAPINumber, WBDateDummyReplaced, WBNewestDrlPmtNbr, WBCancelExpireCode,
                        Filler, WBExcept13A, WBFreshWaterFlag, WBPlugFlag, WBPreviousAPINbr, WBCompletionDataInd, WBHistDateSourceFlag, Filler2, WBEx14B2Count,
                        WBDesignationHB1975Flag, WBDesignationEffecCC, WBDesignationEffecYY, WBDesignationEffecMM, WBDesignationRevisedCC, WBDesignationRevisedYY,
                        WBDesignationRevisedMM, WBDesignationLetterCC, WBDesignationLetterYY, WBDesignationLetterMM, WBDesignationLetterDD, WBCertificationEffectCC,
                        WBCertificationEffectYY, WBCertificationEffectMM, WBWaterLandCode, WBTotalBondedDepth, WBOverrideEstPlugCost, WBShutInYear, WBShutInMonth,
                        WBOverrideBondedDepth, WBSubjTo14B2Flag, InsertDate)  VALUES ( " +
            0 + ", " + SQLHelpers.FormatSqlString(RRCTapeRecordId)
                + ", " + SQLHelpers.FormatSqlString(WBAPICounty)
                + ", " + SQLHelpers.FormatSqlString(WBAPIUnique)
                + ", " + SQLHelpers.FormatSqlString(WBNxtAvailSuffix)
                + ", " + SQLHelpers.FormatSqlString(WBNxtAvailHoleChgeNbr)
                + ", " + SQLHelpers.FormatSqlString(WBFieldDistrict)
                + ", " + SQLHelpers.FormatSqlString(WBResCntyCode)
                + ", " + SQLHelpers.FormatSqlString(WBOrigComplCC)
                + ", " + SQLHelpers.FormatSqlString(WBOrigComplCent)
                + ", " + SQLHelpers.FormatSqlString(WBOrigComplYY)
                + ", " + SQLHelpers.FormatSqlString(WBOrigComplMM)
                + ", " + SQLHelpers.FormatSqlString(WBOrigComplDD)
                + ", " + SQLHelpers.FormatSqlString(WBTotalDepth)
                + ", " + SQLHelpers.FormatSqlString(WBValidFluidLevel)
                + ", " + SQLHelpers.FormatSqlString(WBCertRevokedCC)
                + ", " + SQLHelpers.FormatSqlString(WBCertRevokedYY)
                + ", " + SQLHelpers.FormatSqlString(WBCertRevokedMM)
                + ", " + SQLHelpers.FormatSqlString(WBCertRevokedDD)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationDenialCC)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationDenialYY)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationDenialMM)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationDenialDD)
                + ", " + SQLHelpers.FormatSqlString(WBDenialReasonFlag)
                + ", " + SQLHelpers.FormatSqlString(WBErrorAPIAssigneCode)
                + ", " + SQLHelpers.FormatSqlString(WBReferCorrectAPINbr)
                + ", " + SQLHelpers.FormatSqlString(WBDummyAPINumber)
                + ", " + SQLHelpers.FormatSqlString(WBDateDummyReplaced)
                + ", " + SQLHelpers.FormatSqlString(WBNewestDrlPmtNbr)
                + ", " + SQLHelpers.FormatSqlString(WBCancelExpireCode)
                + ", " + SQLHelpers.FormatSqlString(Filler)
                + ", " + SQLHelpers.FormatSqlString(WBExcept13A)
                + ", " + SQLHelpers.FormatSqlString(WBFreshWaterFlag)
                + ", " + SQLHelpers.FormatSqlString(WBPlugFlag)
                + ", " + SQLHelpers.FormatSqlString(WBPreviousAPINbr)
                + ", " + SQLHelpers.FormatSqlString(WBCompletionDataInd)
                + ", " + SQLHelpers.FormatSqlString(WBHistDateSourceFlag)
                + ", " + SQLHelpers.FormatSqlString(Filler2)
                + ", " + SQLHelpers.FormatSqlString(WBEx14B2Count)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationHB1975Flag)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationEffecCC)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationEffecYY)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationEffecMM)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationRevisedCC)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationRevisedYY)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationRevisedMM)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationLetterCC)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationLetterYY)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationLetterMM)
                + ", " + SQLHelpers.FormatSqlString(WBDesignationLetterDD)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationEffectCC)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationEffectYY)
                + ", " + SQLHelpers.FormatSqlString(WBCertificationEffectMM)
                + ", " + SQLHelpers.FormatSqlString(WBWaterLandCode)
                + ", " + SQLHelpers.FormatSqlString(WBTotalBondedDepth)
                + ", " + SQLHelpers.FormatSqlString(WBOverrideEstPlugCost)
                + ", " + SQLHelpers.FormatSqlString(WBShutInYear)
                + ", " + SQLHelpers.FormatSqlString(WBShutInMonth)
                + ", " + SQLHelpers.FormatSqlString(WBOverrideBondedDepth)
                + ", " + SQLHelpers.FormatSqlString(WBSubjTo14B2Flag)
                + ", '" + insertDate.ToString("s") + @"') ";

        }

        /// <summary>
        /// Parses a "03" line into the forms table. The line must be at least 99 characters long,
        /// because the last field starts at 91 with length 8.
        /// </summary>
        static private void ProcessWellBoreTechnicalDataFormsSegment(string api, string line, DateTime insertDate, SqlConnection cn, ref string sql)
        {
            string RRCTAPERECORDID = line.Substring(0, 2);
            string WBFILEKEY = line.Substring(2, 8);
            string WBFILEDATE = line.Substring(10, 8);
            string FILLER1 = line.Substring(18, 8);
            string WBEXCEPTRULE11 = line.Substring(26, 1);
            string WBCEMENTAFFIDAVIT = line.Substring(27, 1);
            string WBG5 = line.Substring(28, 1);
            string WBW12 = line.Substring(29, 1);
            string WBDIRSURVEY = line.Substring(30, 1);
            string WBW2G1DATE = line.Substring(31, 8);
            string WBCOMPLCENTURY = line.Substring(39, 2);
            string WBCOMPLYEAR = line.Substring(41, 2);
            string WBCOMPLMONTH = line.Substring(43, 2);
            string WBCOMPLDAY = line.Substring(45, 2);
            string WBDRLCOMPLDATE = line.Substring(47, 8);
            string WBPLUGBDEPTH1 = line.Substring(55, 5);
            string WBPLUGBDEPTH2 = line.Substring(60, 5);
            string WBWATERINJECTIONNBR = line.Substring(65, 6);
            string WBSALTWTRNBR = line.Substring(71, 5);
            string FILLER2 = line.Substring(76, 8);
            string WBREMARKSIND = line.Substring(84, 1);
            string WBELEVATION = line.Substring(85, 4);
            string WBELEVATIONCODE = line.Substring(89, 2);
            string WBLOGFILERBA = line.Substring(91, 8);

            // Unlike the root table, this table stores the API carried forward by Main, which
            // links each row to the most recent "01" line above it.
            sql = sql + @" INSERT INTO WellBoreTechnicalDataFormsFile(Status, API, RRCTAPERECORDID, 
                WBFILEKEY, WBFILEDATE, FILLER1, WBEXCEPTRULE11, WBCEMENTAFFIDAVIT, WBG5, WBW12, WBDIRSURVEY, WBW2G1DATE,
                WBCOMPLCENTURY, WBCOMPLYEAR, WBCOMPLMONTH, WBCOMPLDAY, WBDRLCOMPLDATE, WBPLUGBDEPTH1, WBPLUGBDEPTH2,
                WBWATERINJECTIONNBR, WBSALTWTRNBR, FILLER2, WBREMARKSIND, WBELEVATION, WBELEVATIONCODE, WBLOGFILERBA, InsertDate)VALUES (" +
     0 + ", " + SQLHelpers.FormatSqlString(api)
     + ", " + SQLHelpers.FormatSqlString(RRCTAPERECORDID)
     + ", " + SQLHelpers.FormatSqlString(WBFILEKEY)
     + ", " + SQLHelpers.FormatSqlString(WBFILEDATE)
     + ", " + SQLHelpers.FormatSqlString(FILLER1)
     + ", " + SQLHelpers.FormatSqlString(WBEXCEPTRULE11)
     + ", " + SQLHelpers.FormatSqlString(WBCEMENTAFFIDAVIT)
     + ", " + SQLHelpers.FormatSqlString(WBG5)
     + ", " + SQLHelpers.FormatSqlString(WBW12)
     + ", " + SQLHelpers.FormatSqlString(WBDIRSURVEY)
     + ", " + SQLHelpers.FormatSqlString(WBW2G1DATE)
     + ", " + SQLHelpers.FormatSqlString(WBCOMPLCENTURY)
     + ", " + SQLHelpers.FormatSqlString(WBCOMPLYEAR)
     + ", " + SQLHelpers.FormatSqlString(WBCOMPLMONTH)
     + ", " + SQLHelpers.FormatSqlString(WBCOMPLDAY)
     + ", " + SQLHelpers.FormatSqlString(WBDRLCOMPLDATE)
     + ", " + SQLHelpers.FormatSqlString(WBPLUGBDEPTH1)
     + ", " + SQLHelpers.FormatSqlString(WBPLUGBDEPTH2)
     + ", " + SQLHelpers.FormatSqlString(WBWATERINJECTIONNBR)
     + ", " + SQLHelpers.FormatSqlString(WBSALTWTRNBR)
     + ", " + SQLHelpers.FormatSqlString(FILLER2)
     + ", " + SQLHelpers.FormatSqlString(WBREMARKSIND)
     + ", " + SQLHelpers.FormatSqlString(WBELEVATION)
     + ", " + SQLHelpers.FormatSqlString(WBELEVATIONCODE)
     + ", " + SQLHelpers.FormatSqlString(WBLOGFILERBA)
     + ", '" + insertDate.ToString("s") + @"') ";

        }

        /// <summary>
        /// Parses a "12" line into the old-location table. The line must be at least 41 characters
        /// long, because the last field starts at 39 with length 2.
        /// </summary>
        static private void ProcessWellBoreOldLocationSegment(string api, string line, DateTime insertDate, SqlConnection sourceConn, ref string sql)
        {
            string RRCTAPERECORDID = line.Substring(0, 2);
            string WBLEASENAME = line.Substring(2, 8);
            string WBSECBLKSURVEYLOC = line.Substring(10, 8);
            string FILLER1 = line.Substring(18, 8);
            string WBWELLLOCMILES = line.Substring(26, 2);
            string WBWELLLOCDIRECTION = line.Substring(28, 1);
            string WBWELLLOCNEARESTTOWN = line.Substring(29, 1);
            string FILLER2 = line.Substring(30, 1);
            string WBDISTFROMSURVEYLINES = line.Substring(31, 8);
            string WBDISTDIRECTNEARWELL = line.Substring(39, 2);

            // Column and value order must match one to one, with Status fixed at 0 and InsertDate
            // quoted by hand, as in the other parsers.
            sql = sql + @" INSERT INTO OldLocationSegment(Status, API, RRCTAPERECORDID, WBLEASENAME, WBSECBLKSURVEYLOC, FILLER1, WBWELLLOCMILES, 
                WBWELLLOCDIRECTION, WBWELLLOCNEARESTTOWN, FILLER2, WBDISTFROMSURVEYLINES, WBDISTDIRECTNEARWELL, InsertDate)VALUES (" +
     0 + ", " + SQLHelpers.FormatSqlString(api)
     + ", " + SQLHelpers.FormatSqlString(RRCTAPERECORDID)
     + ", " + SQLHelpers.FormatSqlString(WBLEASENAME)
     + ", " + SQLHelpers.FormatSqlString(WBSECBLKSURVEYLOC)
     + ", " + SQLHelpers.FormatSqlString(FILLER1)
     + ", " + SQLHelpers.FormatSqlString(WBWELLLOCMILES)
     + ", " + SQLHelpers.FormatSqlString(WBWELLLOCDIRECTION)
     + ", " + SQLHelpers.FormatSqlString(WBWELLLOCNEARESTTOWN)
     + ", " + SQLHelpers.FormatSqlString(FILLER2)
     + ", " + SQLHelpers.FormatSqlString(WBDISTFROMSURVEYLINES)
     + ", " + SQLHelpers.FormatSqlString(WBDISTDIRECTNEARWELL)
     + ", '" + insertDate.ToString("s") + @"') ";
        }

        /// <summary>
        /// Parses a "13" line into the new-location table. The line must be at least 152 characters
        /// long, because the last field starts at 142 with length 10.
        /// </summary>
        static private void ProcessWellBoreNewLocationSegment(string api, string line, DateTime insertDate, SqlConnection sourceConn, ref string sql)
        {
            string RRCTAPERECORDID = line.Substring(0, 2);
            string WBLOCCOUNTY = line.Substring(2, 3);
            string WBABSTRACT = line.Substring(5, 6);
            // The widest field in any layout: 55 characters from position 11 to 65, so the block
            // number starts at 66.
            string WBSURVEY = line.Substring(11, 55);
            string WBBLOCKNUMBER = line.Substring(66, 10);
            string WBSECTION = line.Substring(76, 8);
            string WBALTSECTION = line.Substring(84, 4);
            string WBALTABSTRACT = line.Substring(88, 6);
            string WBFEETFROMSURSECT1 = line.Substring(94, 6);
            string WBDIRECFROMSURSECT1 = line.Substring(100, 13);
            string WBFEETFROMSURSECT2 = line.Substring(113, 6);
            string WBDIRECFROMSURSECT2 = line.Substring(119, 13);
            // Latitude and longitude stay as 10-character text; they are not parsed as numbers, so
            // the table receives exactly what the file holds.
            string WBWGS84LATITUDE = line.Substring(132, 10);
            string WBWGS84LONGITUDE = line.Substring(142, 10);

            sql = sql + @" INSERT INTO NewLocationSegment(Status, API, RRCTAPERECORDID, WBLOCCOUNTY, WBABSTRACT, WBSURVEY, WBBLOCKNUMBER, WBSECTION, WBALTSECTION,
                WBALTABSTRACT, WBFEETFROMSURSECT1, WBDIRECFROMSURSECT1, WBFEETFROMSURSECT2, WBDIRECFROMSURSECT2, WBWGS84LATITUDE,
                WBWGS84LONGITUDE,  
                InsertDate)VALUES (" +
     0 + ", " + SQLHelpers.FormatSqlString(api)
     + ", " + SQLHelpers.FormatSqlString(RRCTAPERECORDID)
     + ", " + SQLHelpers.FormatSqlString(WBLOCCOUNTY)
     + ", " + SQLHelpers.FormatSqlString(WBABSTRACT)
     + ", " + SQLHelpers.FormatSqlString(WBSURVEY)
     + ", " + SQLHelpers.FormatSqlString(WBBLOCKNUMBER)
     + ", " + SQLHelpers.FormatSqlString(WBSECTION)
     + ", " + SQLHelpers.FormatSqlString(WBALTSECTION)
     + ", " + SQLHelpers.FormatSqlString(WBALTABSTRACT)
     + ", " + SQLHelpers.FormatSqlString(WBFEETFROMSURSECT1)
     + ", " + SQLHelpers.FormatSqlString(WBDIRECFROMSURSECT1)
     + ", " + SQLHelpers.FormatSqlString(WBFEETFROMSURSECT2)
     + ", " + SQLHelpers.FormatSqlString(WBDIRECFROMSURSECT2)
     + ", " + SQLHelpers.FormatSqlString(WBWGS84LATITUDE)
     + ", " + SQLHelpers.FormatSqlString(WBWGS84LONGITUDE)
     + ", '" + insertDate.ToString("s") + @"') ";
        }

        /// <summary>
        /// Parses a "02" line into the completion table. The line must be at least 165 characters
        /// long, because the last field starts at 157 with length 8. Its first fields depend on the
        /// character at position 2.
        /// </summary>
        static private void ProcessWellBoreCompletionInformationSegment(string api, string line, DateTime insertDate, SqlConnection sourceConn, ref string sql)
        {
            string RRCTapeRecordId = line.Substring(0, 2);
            // These default to empty strings so that whichever branch does not run still supplies
            // a value to the INSERT. WBGasFiller is never assigned after this point.
            string WBOilCode = "";
            string WBOilDist = "";
            string WBOilLseNbr = "";
            string WBOilWellNbr = "";
            string WBGasCode = "";
            string WBGasRrcID = "";
            string WBGasFiller = "";
            string WBGasDist = "";

            // The comparison is case-sensitive. "O" fills code (2), district (3 to 4), lease (5 to
            // 9) and well number (10 to 15). "G" fills only the code and a 6-character id at 3 to
            // 8. Any other character leaves all eight oil and gas fields empty.
            switch (line.Substring(2, 1))
            {
                case "O":
                    WBOilCode = line.Substring(2, 1);
                    WBOilDist = line.Substring(3, 2);
                    WBOilLseNbr = line.Substring(5, 5);
                    WBOilWellNbr = line.Substring(10, 6);
                    break;
                case "G":
                    WBGasCode = line.Substring(2, 1);
                    WBGasRrcID = line.Substring(3, 6);
                    break;
            }

            // Read whatever the branch was, so on an "O" line this column receives positions 16 to
            // 17, which follow directly after the oil well number.
            WBGasDist = line.Substring(16, 2);
            string WBGasWellNo = line.Substring(18, 6);
            string WBMultiWellRecNbr = line.Substring(24, 1);
            string WBAPISuffix = line.Substring(25, 2);
            // From here on, every field is taken at a fixed position whatever the oil or gas code,
            // and the filler runs are stored so that the later offsets stay aligned.
            string Filler1 = line.Substring(27, 18);
            string WBActiveInactiveCode = line.Substring(45, 1);
            string Filler2 = line.Substring(46, 40);
            string WBDwnHoleCommingleCode = line.Substring(86, 1);
            string Filler3 = line.Substring(87, 34);
            string WBCreatedFromPIFlag = line.Substring(121, 1);
            string WBRule37Nbr = line.Substring(122, 7);
            string Filler4 = line.Substring(129, 5);
            string Filler5 = line.Substring(134, 5);
            string Filler6 = line.Substring(139, 10);
            string Filler7 = line.Substring(149, 4);
            string Filler8 = line.Substring(153, 2);
            string WBP15 = line.Substring(155, 1);
            string WBP12 = line.Substring(156, 1);
            string WBPlugDatePointer = line.Substring(157, 8);

            // The values follow the column list one to one, including the empty oil or gas fields
            // from the branch that did not run. The whole statement is appended to the shared
            // buffer and runs only when Main next calls SaveData.
            sql = sql + @" INSERT INTO WellBoreCompletionInfoSegment(Status, API, RRCTapeRecordId, WBOilCode, WBOilDist, WBOilLseNbr, WBOilWellNbr, WBGasCode, 
            WBGasRrcID, WBGasFiller, WBGasDist, WBGasWellNo, WBMultiWellRecNbr, WBAPISuffix, Filler1, WBActiveInactiveCode, Filler2,
            WBDwnHoleCommingleCode, Filler3, WBCreatedFromPIFlag, WBRule37Nbr, Filler4, Filler5, Filler6, Filler7, Filler8, WBP15, WBP12,
            WBPlugDatePointer,  InsertDate)VALUES (" +
            0 + ", " + SQLHelpers.FormatSqlString(api)
             + ", " + SQLHelpers.FormatSqlString(RRCTapeRecordId)
             + ", " + SQLHelpers.FormatSqlString(WBOilCode)
             + ", " + SQLHelpers.FormatSqlString(WBOilDist)
             + ", " + SQLHelpers.FormatSqlString(WBOilLseNbr)
             + ", " + SQLHelpers.FormatSqlString(WBOilWellNbr)
             + ", " + SQLHelpers.FormatSqlString(WBGasCode)
             + ", " + SQLHelpers.FormatSqlString(WBGasRrcID)
             + ", " + SQLHelpers.FormatSqlString(WBGasFiller)
             + ", " + SQLHelpers.FormatSqlString(WBGasDist)
             + ", " + SQLHelpers.FormatSqlString(WBGasWellNo)
             + ", " + SQLHelpers.FormatSqlString(WBMultiWellRecNbr)
             + ", " + SQLHelpers.FormatSqlString(WBAPISuffix)
             + ", " + SQLHelpers.FormatSqlString(Filler1)
             + ", " + SQLHelpers.FormatSqlString(WBActiveInactiveCode)
             + ", " + SQLHelpers.FormatSqlString(Filler2)
             + ", " + SQLHelpers.FormatSqlString(WBDwnHoleCommingleCode)
             + ", " + SQLHelpers.FormatSqlString(Filler3)
             + ", " + SQLHelpers.FormatSqlString(WBCreatedFromPIFlag)
             + ", " + SQLHelpers.FormatSqlString(WBRule37Nbr)
             + ", " + SQLHelpers.FormatSqlString(Filler4)
             + ", " + SQLHelpers.FormatSqlString(Filler5)
             + ", " + SQLHelpers.FormatSqlString(Filler6)
             + ", " + SQLHelpers.FormatSqlString(Filler7)
             + ", " + SQLHelpers.FormatSqlString(Filler8)
             + ", " + SQLHelpers.FormatSqlString(WBP15)
             + ", " + SQLHelpers.FormatSqlString(WBP12)
             + ", " + SQLHelpers.FormatSqlString(WBPlugDatePointer)
             + ", '" + insertDate.ToString("s") + @"') ";
        }

    }
}
