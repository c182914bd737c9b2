/*
 * Holds named inclusive code ranges and answers whether a numeric code falls into one group or
 * into any of several. It can also flatten the ranges into a four-column table. MappingGroup
 * stores its fields as XML attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace EVSATO.akkOmi
{
    public class Mappings
    {
        public List<MappingGroup> GroupMappings = new List<MappingGroup>();


        /// <summary>
        /// Columns are added without a type, so they hold strings, and From and To are converted
        /// when assigned.
        /// </summary>
        internal DataTable GetAsDataTable()
        {
            DataTable d = new DataTable();

            d.Columns.Add("Name");
            d.Columns.Add("Title");
            d.Columns.Add("From");
            d.Columns.Add("To");

            foreach (MappingGroup g in GroupMappings)
            {
                DataRow r = d.NewRow();
                r[0] = g.GroupName;
                r[1] = g.Title;
                r[2] = g.From;
                r[3] = g.To;
                d.Rows.Add(r);
            }

            return d;

        }

        /// <summary>
        /// Ranges include both ends, and every group with a matching name is tried. With a group
        /// from 4000 to 4999, code 4999 is in and 5000 is not.
        /// </summary>
        public bool IsCodeInGroup(Int32 code, String group)
        {

            foreach (MappingGroup g in GroupMappings)
            {
                if (g.GroupName.ToString() == group)
                {
                    if (code >= g.From && code <= g.To)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first group that contains the code; an empty list gives false.
        /// </summary>
        public bool IsCodeInGroups(Int32 code, List<String> groups)
        {
            foreach (String s in groups)
            {
                if (this.IsCodeInGroup(code, s))
                {
                    return true;
                }
            }

            return false;
        }

    }

    public class MappingGroup
    {


        [XmlAttribute("name")]
        public string GroupName;

        [XmlAttribute("title")]
        public string Title;

        [XmlAttribute("from")]
        public int From;

        [XmlAttribute("to")]
        public int To;

        public MappingGroup()
        {
        }

        public MappingGroup(String groupName, String title, Int32 from, Int32 to)
        {
            this.GroupName = groupName;
            this.Title = title;
            this.From = from;
            this.To = to;
        }

    }

}
