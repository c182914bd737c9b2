/*
 * Validates an account CSV export and turns it into a numeric table for the rest of the app, and
 * also loads the general settings through a shared config file manager. CheckInputFile reads the
 * file, checks its shape and header, drops trailing columns that hold no data, and reads up to
 * three period dates from the header row. It then keeps one output row per account whose number
 * parses as an integer, and adds any following non-account lines into that account row.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EVSATO.AppFramework;
using EVSATO.AppFramework.Forms;
using EVSATO.AppFramework.Data;

using System.Data;
using EVSATO.akkOmi.Forms;
using EVSATO.akkOmi.Controls;

namespace EVSATO.akkOmi
{
    public class akkOmiApp
    {
        /// <summary>
        /// Created on first access to Instance, so the shared config file manager is built then
        /// too.
        /// </summary>
        private static akkOmiApp _Instance;

        public static akkOmiApp Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new akkOmiApp();
                }

                return _Instance;
            }
        }

        private ConfigFileManager _cfm = new ConfigFileManager();

        /// <summary>
        /// Each call reads GeneralSettings.xml through the config file manager and casts the
        /// result, so callers get a fresh object rather than a cached one.
        /// </summary>
        public GeneralSettings GetSettings()
        {
            return (GeneralSettings)this._cfm.GetObjectFromFile(XmlFileNames.SettingsFile, typeof(GeneralSettings));
        }

        /// <summary>
        /// Every validation failure throws ApplicationException, so callers can only get a result
        /// for a file that passed all of the checks below.
        /// </summary>
        public CheckInputFileResults CheckInputFile(string file)
        {
            DataTable dt = null;

            var retVal = new CheckInputFileResults();

            // check that the file exists
            if (!File.Exists(file))
            {
                throw new ApplicationException(string.Format("File {0} does not exist",file));
            }
            
            // read the file into a data table
            var reader = new CSVReader(file);
            dt = reader.ConvertToDataTable(-1);

            // check that there are at least two columns and two rows
            if(dt.Rows.Count < 2)
            {
                throw new ApplicationException(string.Format("File contains only {0} rows of data.",dt.Rows.Count));
            }
            
            if (dt.Columns.Count < 2)
            {
                throw new ApplicationException(string.Format("File contains only {0} columns of data.", dt.Columns.Count));
            }

            // check for data
            if (dt.Rows[0][0].ToString() != "Account")
            {
                throw new ApplicationException("First column header should be Account.");
            }

            if (dt.Rows[0][1].ToString() != "Description")
            {
                throw new ApplicationException("Second column header should be Description.");
            }

            // remove any columns in the right that are not needed
            for(int i=0;i<dt.Columns.Count;i++)
            {
                // Renaming the columns to Col1..ColN by position lets the Select filter below find
                // a column by its number, whatever the header text says.
                dt.Columns[i].ColumnName = "Col" + (i+1);
            }

            string filter = "Col{0} <> ''";

            bool found;

            // Works from the right and stops at the first column with a value in more than one
            // row. Example: with six columns where Col6 holds only a header, Col6 is removed, and
            // if Col5 has three filled rows the loop stops there.
            for (int i = dt.Columns.Count; i > 2; i--)
            {
                found = dt.Select(string.Format(filter, i.ToString())).Length > 1;

                if (!found)
                {
                    dt.Columns.Remove("Col" + i);
                }

                if (found)
                {
                    break;
                }
            }

            // get the periods
            for (int i = 2; i < dt.Columns.Count; i++)
            {
                // Only columns 2 to 4 are read, so at most three periods are returned even when
                // more data columns remain.
                if (i < 5)
                {
                    // Strips the "Year End " prefix before parsing, so a header that is not a date
                    // makes DateTime.Parse throw.
                    retVal.Periods.Add(DateTime.Parse(dt.Rows[0][i].ToString().Replace("Year End ","")));
                }
            }

            // data table for output
            DataTable output = new DataTable();

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i > 1)
                {
                    // The first two columns keep the default string type and the rest are double,
                    // which lets the summing branch cast them directly.
                    output.Columns.Add("Col" + i, typeof(double));
                }
                else
                {
                    output.Columns.Add();
                }
            }

            DataRow outputRow = null;
            DataRow newOutputRow = null;

            foreach (DataRow row in dt.Rows)
            {
                // save the values
                try
                {
                    // check for an int
                    int.Parse(row[0].ToString());

                    // not an exception - save row
                    newOutputRow = output.NewRow();
                    output.Rows.Add(newOutputRow);
                    outputRow = newOutputRow;

                    for (int i = 0; i < output.Columns.Count; i++)
                    {
                        if (i > 1)
                        {
                            string val = row[i].ToString();
                            
                            if(string.IsNullOrEmpty(val))
                            {
                                // An empty cell is stored as 0 so that later summing can cast
                                // every value to double.
                                newOutputRow[i] = 0d;
                            }
                            else
                            {
                                newOutputRow[i] = double.Parse(val);
                            }
                            
                        }
                        else
                        {
                            newOutputRow[i] = row[i];
                        }
                    }
                }
                catch (Exception)
                {
                    // Rows before the first account, including the header, are ignored because no
                    // output row exists yet. Example: account 4000 with 10 and 5, followed by a
                    // line with 2 and a blank, ends as 12 and 5.
                    if (outputRow != null)
                    {
                        double colVal;

                        for (int i = 2; i < output.Columns.Count; i++)
                        {
                            colVal = (double)outputRow[i];
                            string val = row[i].ToString();
                            if (!string.IsNullOrEmpty(val))
                            {
                                colVal += double.Parse(val);
                            }
                            outputRow[i] = colVal;
                        }
                    }
                    // summary line - add to the output row
                }
            }

            retVal.Data = output;

            return retVal;
        }

        public class XmlFileNames
        {
            public const string SettingsFile = "GeneralSettings.xml";
            public const string ReportDefinitions = "ReportDefinitions.xml";
            public const string GroupMappings = "GroupMappings.xml";
        }

        /// <summary>
        /// Holds the cleaned numeric table together with the parsed period dates.
        /// </summary>
        public class CheckInputFileResults
        {
            public DataTable Data;

            public List<DateTime> Periods = new List<DateTime>();
        }

    }
}
