using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace EVSATO.AppFramework.Data
{
    /// <summary>
    /// Reads a comma separated file, one row per line. A field in double quotes may hold commas,
    /// and a doubled quote inside it stands for one quote.
    /// </summary>
    public class CSVReader
    {
        private string _path;

        public CSVReader(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Every line becomes a row of string cells, as many columns as the widest line; shorter
        /// lines are padded with empty cells. The line at headerRow names the columns and is left
        /// out of the rows; -1 uses no header, so the first line comes back as row 0.
        /// </summary>
        public DataTable ConvertToDataTable(int headerRow)
        {
            List<List<string>> lines = new List<List<string>>();
            int width = 0;

            using (StreamReader reader = new StreamReader(_path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    List<string> cells = parseLine(line, lines.Count + 1);
                    width = Math.Max(width, cells.Count);
                    lines.Add(cells);
                }
            }

            DataTable table = new DataTable();
            for (int i = 0; i < width; i++)
            {
                if (headerRow >= 0 && i < lines[headerRow].Count)
                {
                    table.Columns.Add(lines[headerRow][i], typeof(string));
                }
                else
                {
                    table.Columns.Add(null, typeof(string));
                }
            }

            for (int l = 0; l < lines.Count; l++)
            {
                if (l == headerRow)
                {
                    continue;
                }

                DataRow row = table.NewRow();
                for (int i = 0; i < width; i++)
                {
                    row[i] = i < lines[l].Count ? lines[l][i] : string.Empty;
                }
                table.Rows.Add(row);
            }

            return table;
        }

        private static List<string> parseLine(string line, int lineNumber)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            int i = 0;

            while (true)
            {
                if (i < line.Length && line[i] == '"')
                {
                    i++;
                    while (true)
                    {
                        if (i >= line.Length)
                        {
                            throw new CSVReaderException(string.Format("Line {0}: a quoted field is not closed.", lineNumber));
                        }
                        if (line[i] == '"')
                        {
                            i++;
                            if (i < line.Length && line[i] == '"')
                            {
                                cell.Append('"');
                                i++;
                                continue;
                            }
                            break;
                        }
                        cell.Append(line[i]);
                        i++;
                    }
                    if (i < line.Length && line[i] != ',')
                    {
                        throw new CSVReaderException(string.Format("Line {0}: text follows a closing quote.", lineNumber));
                    }
                }
                else
                {
                    while (i < line.Length && line[i] != ',')
                    {
                        if (line[i] == '"')
                        {
                            throw new CSVReaderException(string.Format("Line {0}: a quote inside an unquoted field.", lineNumber));
                        }
                        cell.Append(line[i]);
                        i++;
                    }
                }

                cells.Add(cell.ToString());
                cell.Length = 0;

                if (i >= line.Length)
                {
                    return cells;
                }
                // skip the comma
                i++;
            }
        }
    }
}
