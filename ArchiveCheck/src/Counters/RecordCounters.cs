/*
 * Holds process-wide counters as static Double fields. Each is exposed by a plain get/set property
 * with no checks, so any code in the assembly can read or overwrite it at any time, and all
 * callers share one set of values. ModificationChecker reads TotalRecords to compute its five
 * percent threshold and writes ModifiedRpssCount. ResetCounters zeroes ten of the sixteen
 * counters; the other six keep their values across a reset.
 */
using System;

namespace Counters
{
    /// <summary>
    /// Compteurs partagés du traitement
    /// </summary>
    internal class RecordCounters
    {
        /// <summary>
        /// Static storage gives one value per application domain, and nothing in this class
        /// synchronizes access between threads.
        /// </summary>
        private static Double totalRecords;
        private static Double validatedRecords;
        private static Double correctedRecords;
        private static Double mergedRecords;
        private static Double splitRecords;
        private static Double reclassifiedRecords;
        private static Double importedRecords;
        private static Double exportedRecords;
        private static Double processedRecords;
        private static Double archivedRecords;
        private static Double rejectedRecords;
        private static Double errorRecords;
        private static Double pendingRecords;
        private static Double duplicateRecords;
        private static Double skippedRecords;
        /// <summary>
        /// Not cleared by ResetCounters; ModificationChecker sets it to zero itself before each
        /// query.
        /// </summary>
        private static Double modifiedRpssCount;

        public static Double ProcessedRecords
        {
            get { return processedRecords; }
            set { processedRecords = value; }
        }

        /// <summary>
        /// ArchivedRecords is one of the counters ResetCounters leaves unchanged.
        /// </summary>
        public static Double ArchivedRecords
        {
            get { return archivedRecords; }
            set { archivedRecords = value; }
        }

        public static Double RejectedRecords
        {
            get { return rejectedRecords; }
            set { rejectedRecords = value; }
        }

        public static Double ErrorRecords
        {
            get { return errorRecords; }
            set { errorRecords = value; }
        }

        public static Double PendingRecords
        {
            get { return pendingRecords; }
            set { pendingRecords = value; }
        }

        public static Double DuplicateRecords
        {
            get { return duplicateRecords; }
            set { duplicateRecords = value; }
        }

        public static Double SkippedRecords
        {
            get { return skippedRecords; }
            set { skippedRecords = value; }
        }

        /// <summary>
        /// Base of the five percent threshold in ModificationChecker: a value of 0 makes the
        /// threshold 0, so any positive modified count passes it.
        /// </summary>
        public static Double TotalRecords
        {
            get { return totalRecords; }
            set { totalRecords = value; }
        }

        public static Double ValidatedRecords
        {
            get { return validatedRecords; }
            set { validatedRecords = value; }
        }

        public static Double CorrectedRecords
        {
            get { return correctedRecords; }
            set { correctedRecords = value; }
        }

        public static Double MergedRecords
        {
            get { return mergedRecords; }
            set { mergedRecords = value; }
        }

        public static Double SplitRecords
        {
            get { return splitRecords; }
            set { splitRecords = value; }
        }

        public static Double ModifiedRpssCount
        {
            get { return modifiedRpssCount; }
            set { modifiedRpssCount = value; }
        }

        public static Double ReclassifiedRecords
        {
            get { return reclassifiedRecords; }
            set { reclassifiedRecords = value; }
        }

        public static Double ImportedRecords
        {
            get { return importedRecords; }
            set { importedRecords = value; }
        }

        public static Double ExportedRecords
        {
            get { return exportedRecords; }
            set { exportedRecords = value; }
        }

        /// <summary>
        /// Remise à zéro des compteurs
        /// </summary>
        public static void ResetCounters()
        {
            // ArchivedRecords, ErrorRecords, PendingRecords, DuplicateRecords, SkippedRecords and
            // ModifiedRpssCount are not touched here, so a caller that needs them at zero must set
            // them directly through their properties.
            totalRecords = 0d;
            validatedRecords = 0d;
            correctedRecords = 0d;
            mergedRecords = 0d;
            splitRecords = 0d;
            reclassifiedRecords = 0d;
            importedRecords = 0d;
            exportedRecords = 0d;
            processedRecords = 0d;
            rejectedRecords = 0d;
        }
    }
}
