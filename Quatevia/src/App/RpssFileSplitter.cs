/*
 * Splits the records of Moteur.FichierRPSS between an output file and a reject file, using fixed
 * character offsets inside each line. SplitFile is the entry point. It chooses how to handle each
 * record from its first three characters and from a date read at offsets 170–177. For one group of
 * record types, lines dated before CutoffDate are reshaped by ConvertToCurrentFormat before they
 * are written. ConvertToLegacyFormat, CompareIdentifiers and ExtractCodes read the same
 * fixed-width layout. Beyond the static constants and lists, no state is kept between calls, and
 * each SplitFile call opens and closes its own three files.
 */
namespace App
{
    using Quatevia.Pmsi.Paprica.Dgf.Metier;
    using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;

    internal partial class RpssFileSplitter
    {
        /// <summary>
        /// ExtractCodes reads SlotCount slots of SlotLength characters, 7 × 8 = 56 characters
        /// starting at offset 148, and ConvertToCurrentFormat skips whole slots of this length.
        /// </summary>
        private const int SlotLength = 8;
        private const int SlotCount = 7;
        /// <summary>
        /// Three-character record-type prefixes whose records dated before CutoffDate are rewritten
        /// by ConvertToCurrentFormat; later records of these types are written unchanged.
        /// </summary>
        private static string[] ConvertedRecordTypes = new string[] { eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81d6), eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81e0) };
        /// <summary>
        /// Three-character record-type prefixes kept only when dated before CutoffDate; SplitFile
        /// rejects them on or after that date.
        /// </summary>
        private static string[] DateLimitedRecordTypes = new string[] { eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81ea), eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81f4) };
        /// <summary>
        /// Boundary shared by both lists and by ConvertToLegacyFormat: a record date equal to it
        /// counts as on or after the cutoff.
        /// </summary>
        private static DateTime CutoffDate = new DateTime(2012, 3, 1);

        /// <summary>
        /// Reads Moteur.FichierRPSS line by line and routes each record to the output or reject
        /// file; the four counters are set whether or not the run completes, and the method
        /// returns true unless a file cannot be opened, so callers must inspect rejectedCount.
        /// </summary>
        public static bool SplitFile(string outputPath, string rejectPath, out int lineCount, out int writtenCount, out int rejectedCount, out int emptyCount)
        {
            lineCount = 0;
            writtenCount = 0;
            rejectedCount = 0;
            emptyCount = 0;
            string line = string.Empty;
            string convertedLine = string.Empty;
            DateTime recordDate;
            StreamReader reader = null;
            StreamWriter writer = null;
            StreamWriter rejectWriter = null;
            // ArrayList.Contains compares the prefix with string equality, so these checks are
            // case-sensitive, unlike the ToUpper comparisons in the conversion methods.
            ArrayList convertedTypes = new ArrayList(ConvertedRecordTypes);
            ArrayList dateLimitedTypes = new ArrayList(DateLimitedRecordTypes);
            try
            {
                // The files are opened in this order; if the output or reject file fails to open,
                // rejectWriter is still null, the outer catch rethrows, and finally closes
                // whatever was already opened.
                reader = new System.IO.StreamReader(Moteur.FichierRPSS, System.Text.Encoding.Default);
                writer = new System.IO.StreamWriter(outputPath, false, System.Text.Encoding.Default);
                rejectWriter = new System.IO.StreamWriter(rejectPath, false, System.Text.Encoding.Default);
                while ((line = reader.ReadLine()) != null)
                {
                    // lineCount is the 1-based number of the current line and is the number
                    // written into every reject entry.
                    lineCount = lineCount + 1;
                    // A record that throws, too short or with a malformed date, goes to the reject
                    // file with its line number, and the loop carries on with the next line.
                    try
                    {
                        // Empty lines are only counted, never written; a line of one or two
                        // characters throws at Substring(0, 3) and is rejected, while a line whose
                        // prefix is in neither list is dropped and counted only in lineCount.
                        if (line.Length == 0)
                        {
                            emptyCount = emptyCount + 1;
                        }
                        else if (convertedTypes.Contains(line.Substring(0, 3)))
                        {
                            // The record date is read as day at offset 170, month at 172 and year at
                            // 174 (four digits); a line shorter than 178 characters or with non-digits
                            // there throws and is rejected in the catch below.
                            recordDate = new DateTime(Convert.ToInt32(line.Substring(174, 4)), Convert.ToInt32(line.Substring(172, 2)), Convert.ToInt32(line.Substring(170, 2)));
                            if (recordDate < CutoffDate)
                            {
                                // On a conversion failure the partly built convertedLine is
                                // ignored and the raw line goes to the reject file instead.
                                if (ConvertToCurrentFormat(line, out convertedLine) == ResultCode.Success)
                                {
                                    writer.WriteLine(convertedLine);
                                    writtenCount = writtenCount + 1;
                                }
                                else
                                {
                                    // Reject entry built as fixed text, the line number, fixed
                                    // text, the raw line and closing fixed text.
                                    rejectWriter.WriteLine(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x807a) + lineCount + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x808e) + line + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x80bc));
                                    rejectedCount = rejectedCount + 1;
                                }
                            }
                            else
                            {
                                writer.WriteLine(line);
                                writtenCount = writtenCount + 1;
                            }
                        }
                        else if (dateLimitedTypes.Contains(line.Substring(0, 3)))
                        {
                            recordDate = new DateTime(Convert.ToInt32(line.Substring(174, 4)), Convert.ToInt32(line.Substring(172, 2)), Convert.ToInt32(line.Substring(170, 2)));
                            // Opposite rule to the branch above: records on or after the cutoff
                            // are rejected, and earlier ones pass unchanged.
                            if (recordDate >= CutoffDate)
                            {
                                rejectWriter.WriteLine(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x80c2) + lineCount + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x80d6) + line + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8104));
                                rejectedCount = rejectedCount + 1;
                            }
                            else
                            {
                                writer.WriteLine(line);
                                writtenCount = writtenCount + 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Substring, number and date failures for one record end here; only that
                        // record is rejected, and the counters for earlier lines are unaffected.
                        rejectWriter.WriteLine(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x810a) + lineCount + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x811e) + line + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x814c));
                        rejectedCount = rejectedCount + 1;
                    }
                }
            }
            catch (Exception)
            {
                // A failure to open, read or write a file stops the loop; it is logged once as
                // rejected, or thrown on when the reject file itself could not be opened.
                if (rejectWriter == null)
                {
                    throw;
                }
                // Uses the same reject text as the per-record catch, with line holding the last
                // line read and lineCount its number.
                rejectWriter.WriteLine(eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x810a) + lineCount + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x811e) + line + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x814c));
                rejectedCount = rejectedCount + 1;
            }
            finally
            {
                // finally runs after the outer catch, so the entry written there is flushed when
                // rejectWriter is closed.
                if (reader != null)
                {
                    reader.Close();
                }
                if (writer != null)
                {
                    writer.Close();
                }
                if (rejectWriter != null)
                {
                    rejectWriter.Close();
                }
            }
            // Reached after a completed run or a logged failure; the rethrow in the outer catch is
            // the path that skips this return.
            return true;
        }

        /// <summary>
        /// Returns one fixed string when the trimmed 8-character fields at offsets 95, 115 and 221
        /// are all non-empty and compare equal with string.Compare (culture-sensitive and
        /// case-sensitive), and a different fixed string otherwise. A line shorter than 229
        /// characters throws at the third Substring, and the empty catch keeps the default result.
        /// </summary>
        private static string CompareIdentifiers(string line)
        {
            string first = string.Empty;
            string second = string.Empty;
            string third = string.Empty;
            string result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8152);
            try
            {
                first = line.Substring(95, 8).Trim();
                second = line.Substring(115, 8).Trim();
                third = line.Substring(221, 8).Trim();
                if ((((first != string.Empty) && (second != string.Empty)) && (third != string.Empty)) && ((string.Compare(first, second) == 0) && (string.Compare(second, third) == 0)))
                {
                    result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8158);
                }
            }
            catch
            {
            }
            finally
            {
                first = null;
                second = null;
                third = null;
            }
            return result;
        }

        /// <summary>
        /// Scans 7 slots of 8 characters at offsets 148–203 and counts and concatenates every slot
        /// that differs from a fixed string. For example, if only the first and third slots differ,
        /// count is 2 and codes holds 16 characters. A line shorter than 204 characters throws
        /// before the loop, leaving count at 0 and codes empty.
        /// </summary>
        private static void ExtractCodes(string line, out int count, out string codes)
        {
            count = 0;
            codes = "";
            try
            {
                string block = line.Substring(148, SlotCount * SlotLength);
                int blockLength = SlotCount * SlotLength;
                int position = 0;
                while (position < blockLength)
                {
                    string code = block.Substring(position, SlotLength);
                    if (code != eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x815e))
                    {
                        count = count + 1;
                        codes = codes + code;
                    }
                    position += SlotLength;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the new layout from fixed offsets: a replacement prefix chosen by the upper-cased
        /// record type (empty when neither type matches), characters 3–141, the 8 characters at
        /// 182, the 32 characters at 150–181, then the rest of the line after skipping the slots
        /// counted by the digits at 148 and 149. Characters 142–149 are not copied. Any exception
        /// returns Failure and can leave result half built.
        /// </summary>
        private static ResultCode ConvertToCurrentFormat(string line, out string result)
        {
            result = "";
            int firstCount = 0;
            int secondCount = 0;
            try
            {
                if (line.Substring(0, 3).ToUpper() == eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8172))
                {
                    result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x817c);
                }
                else if (line.Substring(0, 3).ToUpper() == eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8186))
                {
                    result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x8190);
                }
                result = result + line.Substring(3, 139);
                result = result + line.Substring(182, 8);
                result = result + line.Substring(150, 32);
                firstCount = Convert.ToInt32(line.Substring(148, 1));
                secondCount = Convert.ToInt32(line.Substring(149, 1));
                // Example: digits 2 and 1 skip three 8-character slots, so the tail starts at 182
                // + 24 = 206. A non-digit at 148 or 149, or a start beyond the line's length,
                // throws and the method returns Failure.
                result = result + line.Substring(182 + (SlotLength * (firstCount + secondCount)));
            }
            catch (Exception)
            {
                return ResultCode.Failure;
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// Lines dated before the cutoff come back unchanged. Later lines get a replacement prefix,
        /// characters 3–141, a fixed string, the 32 characters at 150–181, the 8 characters at
        /// 142–149 and everything from 182 on, so the 8-character block moves behind the
        /// 32-character block. A short line or a bad date returns Failure.
        /// </summary>
        private static ResultCode ConvertToLegacyFormat(string line, out string result)
        {
            result = "";
            try
            {
                DateTime recordDate = new DateTime(Convert.ToInt32(line.Substring(174, 4)), Convert.ToInt32(line.Substring(172, 2)), Convert.ToInt32(line.Substring(170, 2)));
                if (recordDate < CutoffDate)
                {
                    result = line;
                }
                else
                {
                    if (line.Substring(0, 3).ToUpper() == eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x819a))
                    {
                        result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81a4);
                    }
                    else if (line.Substring(0, 3).ToUpper() == eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81ae))
                    {
                        result = eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81b8);
                    }
                    result = result + line.Substring(3, 139);
                    result = result + eHOqwodf4EKBS36rPl.k757NcTnakLvFitAU3.ynjP2KCq8(0x81c2);
                    result = result + line.Substring(150, 32);
                    result = result + line.Substring(142, 8);
                    result = result + line.Substring(182);
                }
            }
            catch (Exception)
            {
                return ResultCode.Failure;
            }
            return ResultCode.Success;
        }
    }
}
