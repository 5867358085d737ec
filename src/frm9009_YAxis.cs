namespace DrawTools {
    /// <summary>
    /// Y軸設定: frm9008_XAxis working on the Y axis' values.
    /// </summary>
    public class frm9009_YAxis : frm9008_XAxis {

        public frm9009_YAxis() : base(true)
        {
        }
    }
}
