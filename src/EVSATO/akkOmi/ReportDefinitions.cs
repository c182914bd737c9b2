using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVSATO.akkOmi
{
    /// <summary>
    /// The contents of ReportDefinitions.xml: each report lists its sections, each section's chart
    /// its categories, and each category the mapping groups it adds up.
    /// </summary>
    public class ReportDefinitions
    {
        public List<ReportDefinition> Reports = new List<ReportDefinition>();
    }

    public class ReportDefinition
    {
        public List<ReportSection> ResportSections = new List<ReportSection>();
    }

    public class ReportSection
    {
        /// <summary>
        /// DefaultReport picks the section's layout by this name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name;

        public ReportChart ReportChart = new ReportChart();
    }

    public class ReportChart
    {
        public List<ReportChartCategory> ReportChartCategories = new List<ReportChartCategory>();
    }

    public class ReportChartCategory
    {
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// Names of groups in GroupMappings.xml.
        /// </summary>
        [XmlArrayItem("Group")]
        public List<string> Groups = new List<string>();

        /// <summary>
        /// Set for credit balances, such as sales, so that they report as positive figures.
        /// </summary>
        [XmlAttribute("reverseSign")]
        public bool ReverseSign;
    }
}
