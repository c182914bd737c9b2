/*
 * Settings record with public fields, read from the settings file when reports are built;
 * PeriodDefintions starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EVSATO.akkOmi
{
    public class GeneralSettings
    {

        public string Address;

        public string Font;

        public string PathToLogo;

        public string FontSize;

        public string PathToClientFolders;

        public List<String> PeriodDefintions = new List<string>();

    }

}
