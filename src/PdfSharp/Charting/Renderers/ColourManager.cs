namespace PdfSharp.Charting.Renderers
{
    /// <summary>
    /// Chooses the colours of the report's chart series and table swatches, as packed ARGB values.
    /// </summary>
    public class ColourManager
    {
        public enum eColourMode
        {
            Colour,
            BlackAndWhite
        }

        public static eColourMode ColourMode = eColourMode.BlackAndWhite;

        /// <summary>
        /// Distinct colours, as many as Styles.SeriesColors holds.
        /// </summary>
        private static readonly uint[] ColourPalette = new uint[]
        {
            4280252340U, 4294934286U, 4281114668U, 4292224808U, 4287915965U,
            4287387211U, 4293097410U, 4290559266U, 4279746255U, 4281940857U,
            4293376594U, 4284709177U, 4289546570U, 4286267763U, 4281434813U,
            4293285133U, 4292365131U, 4284182693U, 4288475684U, 4287377792U,
            4286044360U, 4289029400U, 4286338290U, 4283403341U, 4292354142U,
            4282023333U, 4293522053U, 4285732236U, 4283160722U, 4289030747U,
            4280563186U, 4283665457U, 4292376504U, 4279804069U, 4294101588U,
            4285091212U, 4280342590U, 4289018439U, 4286952178U, 4285107221U,
            4292365272U, 4284196239U, 4294080804U, 4282134924U, 4287092855U,
            4289009753U, 4283747314U, 4287400269U, 4288291032U, 4282033505U,
            4294086021U, 4279578252U, 4287813707U, 4289026966U, 4280611552U,
            4287392049U
        };

        /// <summary>
        /// Black and white gives the greys that Styles.SeriesColors starts with; colour gives the
        /// palette above.
        /// </summary>
        public static uint[] GetColourArray()
        {
            if (ColourMode == eColourMode.Colour)
            {
                return ColourPalette;
            }
            return EVSATO.akkOmi.Styles.SeriesColors;
        }
    }
}
