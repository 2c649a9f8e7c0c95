namespace TalteVan.Powersupply
{
    /// <summary>
    /// The HMP4030 and HMP4040 speak the HMP2030's commands, with three and four channels.
    /// </summary>
    internal class HMP4030 : HMP2030
    {
        public HMP4030() : base(3) { }
    }
    internal class HMP4040 : HMP2030
    {
        public HMP4040() : base(4) { }
    }
}
