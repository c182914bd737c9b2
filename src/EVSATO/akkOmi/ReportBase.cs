/*
 * Base for report generators that build a MigraDoc Document from a DataTable of account rows. Each
 * row holds an integer account code in column 0, with balance columns from column 2 onward, one
 * per period. The helpers sum those balances over the rows whose code Mappings places in the
 * requested groups, and can negate the total. TBData and Mappings must be assigned before any
 * helper runs, because the helpers dereference them directly.
 */
using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using System.Windows.Forms;
using MigraDocCore.Rendering;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using PdfSharpCore.Drawing;
using System.Data;
using PdfSharp.Charting;
using MigraDocCore.DocumentObjectModel.IO;

namespace EVSATO.akkOmi
{
    abstract class ReportBase
    {
        public DataTable TBData;
        public Mappings Mappings;
        public GeneralSettings Settings;
        public StandardTextProvider StandardTextProvider = new StandardTextProvider();

        /// <summary>
        /// Each concrete report implements this to build its document from the definition, the
        /// period list, and the client and financial-year labels.
        /// </summary>
        abstract internal Document Generate(ReportDefinition reportDefinition, List<DateTime> periods, string clientsName, string financialYear0Definition, string financialYear1Definition, string financialYear2Definition);


        protected double[] getSumAcrossGroups(List<string> groups, bool reverseSign)
        {
            // Array length is the number of balance columns (column count minus the two leading
            // columns), capped at 3. For example, 6 columns give 3 results, 4 give 2, and 3 or
            // fewer give 1.
            double[] BalanceResult;
            //N.B array with enough elements is created to cover 0 to 3 balances (3 = prior year max)
            if (TBData.Columns.Count - 2 >= 3)
            {
                BalanceResult = new double[3];
            }
            else
            {
                if (TBData.Columns.Count - 2 == 2)
                {
                    BalanceResult = new double[2];
                }
                else
                {
                    BalanceResult = new double[1];
                }
            }

            // The break after index 2 keeps writes inside a three-element array. With exactly two
            // columns the loop body never runs, and the single element stays 0.
            for (int columnCounter = 0; columnCounter < (TBData.Columns.Count - 2); columnCounter++)
            {
                if (columnCounter > 2)
                {
                    break;
                }

                // Loop over the rows
                foreach (DataRow row in TBData.Rows)
                {
                    // add to Result if is in group required
                    var column = 2 + columnCounter;
                    // An empty cell is DBNull and adds nothing.
                    if (row[column] != DBNull.Value)
                    {
                        // Column 0 must parse as an int; a non-numeric code throws FormatException
                        // and aborts the whole sum.
                        var accountID = int.Parse(row[0].ToString());
                        if (Mappings.IsCodeInGroups(accountID, groups))
                        {
                            // The unboxing cast needs the cell to hold a double; a cell typed as
                            // decimal or int throws InvalidCastException.
                            BalanceResult[columnCounter] += (double)row[column];
                        }
                    }
                }

                // Negation applies to each column's finished total. For example, balances 100 and
                // -30 in the group give 70, returned as -70 when reverseSign is true.
                if (reverseSign)
                {
                    BalanceResult[columnCounter] = -1 * BalanceResult[columnCounter];
                }
            }
            return BalanceResult;
        }


        /// <summary>
        /// Sums a single period: period 0 reads column 2 and period 1 reads column 3, and DBNull
        /// cells count as 0. Unlike getSumAcrossGroups, this parses every row's account code, even
        /// where the balance is empty.
        /// </summary>
        protected double getTotalForGroups(List<string> groups, int period, bool reverseSign)
        {
            double result = 0;
            //loop through the TB
            foreach (DataRow row in TBData.Rows)
            {
                //test whether that account is one of the groups we are interested in
                int accountID = int.Parse(row[0].ToString());
                if (Mappings.IsCodeInGroups(accountID, groups))
                {
                    double balance = row[period + 2] == DBNull.Value ? 0 : (double)row[period + 2];
                    result = result + balance;
                }
            }
            if (reverseSign)
            {
                result = -1 * result;
            }
            return result;
        }


        /// <summary>
        /// Single-group form of getSumAcrossGroups: it wraps the group in a one-element list and
        /// repeats the same column-capped summation.
        /// </summary>
        protected double[] getSumAcrossAGroup(string group, bool reverseSign)
        {
            double[] BalanceResult;
            //N.B array with enough elements is created to cover 0 to 3 balances (3 = prior year max)
            if (TBData.Columns.Count - 2 >= 3)
            {
                BalanceResult = new double[3];
            }
            else
            {
                if (TBData.Columns.Count - 2 == 2)
                {
                    BalanceResult = new double[2];
                }
                else
                {
                    BalanceResult = new double[1];
                }
            }

            List<string> groups = new List<string>();
            groups.Add(group);
            for (int columnCounter = 0; columnCounter < (TBData.Columns.Count - 2); columnCounter++)
            {
                if (columnCounter > 2)
                {
                    break;
                }

                // Loop over the rows
                foreach (DataRow row in TBData.Rows)
                {
                    // add to Result if is in group required
                    var column = 2 + columnCounter;
                    if (row[column] != DBNull.Value)
                    {
                        var accountID = int.Parse(row[0].ToString());
                        if (Mappings.IsCodeInGroups(accountID, groups))
                        {
                            BalanceResult[columnCounter] += (double)row[column];
                        }
                    }
                }

                if (reverseSign)
                {
                    BalanceResult[columnCounter] = -1 * BalanceResult[columnCounter];
                }
            }
            return BalanceResult;
        }

        protected string getTextBlock(string name)
        {
            return "blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah blah ";
        }

    }

}
