/*
 * Reads a comma-separated data file into clsCommon's static fields, then runs the frm9011_DataOut
 * window on them. Main starts the message loop only after the whole file has been read. A missing
 * argument or any read failure is printed to standard error and returns 1, and no window opens.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace DrawTools {
    /// <summary>
    /// Starts the data-output window on a data file, in place of the digitizing main window,
    /// which is not among these sources.
    /// </summary>
    public static class Program {

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1) {
                Console.Error.WriteLine("usage: mono DrawTools.exe DATA_FILE");
                return 1;
            }
            try {
                Read_Data_File(args[0]);
            }
            catch (Exception ex) {
                Console.Error.WriteLine(args[0] + ": " + ex.Message);
                return 1;
            }
            System.Windows.Forms.Application.Run(new frm9011_DataOut());
            return 0;
        }

        //データファイル読み込み: X_AXIS,x1,y1,x2,y2,min,max[,log] / Y_AXIS,... / curve name,x,y
        public static void Read_Data_File(string aPath)
        {
            string[] lines = System.IO.File.ReadAllLines(aPath);
            for (int i = 0; i < lines.Length; i++) {
                // Blank or whitespace-only lines are skipped but still counted, so the line number
                // in an error matches the file.
                if (lines[i].Trim() == "") {
                    continue;
                }
                string[] f = lines[i].Split(',');
                string sName = f[0].Trim();
                try {
                    if (sName == "X_AXIS" || sName == "Y_AXIS") {
                        // An eighth field must be exactly log after trimming.
                        // Y_AXIS,0,0,0,10,1,10,lg has eight fields without it, so it fails the
                        // length check below.
                        bool bLog = f.Length == 8 && f[7].Trim() == "log";
                        if (f.Length != 7 && !bLog) {
                            throw new FormatException();
                        }
                        float x1 = Parse_Float(f[1]), y1 = Parse_Float(f[2]);
                        float x2 = Parse_Float(f[3]), y2 = Parse_Float(f[4]);
                        double dMin = double.Parse(f[5], CultureInfo.InvariantCulture);
                        double dMax = double.Parse(f[6], CultureInfo.InvariantCulture);
                        if (sName == "X_AXIS") {
                            clsCommon.X_AXIS_POINTX_MIN = x1; clsCommon.X_AXIS_POINTY_MIN = y1;
                            clsCommon.X_AXIS_POINTX_MAX = x2; clsCommon.X_AXIS_POINTY_MAX = y2;
                            clsCommon.X_AXIS_VALUE_MIN = dMin; clsCommon.X_AXIS_VALUE_MAX = dMax;
                            clsCommon.X_AXIS_LOG_FLAG = bLog;
                            clsCommon.X_AXIS_SETUP_FLAG = true;
                        }
                        else {
                            clsCommon.Y_AXIS_POINTX_MIN = x1; clsCommon.Y_AXIS_POINTY_MIN = y1;
                            clsCommon.Y_AXIS_POINTX_MAX = x2; clsCommon.Y_AXIS_POINTY_MAX = y2;
                            clsCommon.Y_AXIS_VALUE_MIN = dMin; clsCommon.Y_AXIS_VALUE_MAX = dMax;
                            clsCommon.Y_AXIS_LOG_FLAG = bLog;
                            clsCommon.Y_AXIS_SETUP_FLAG = true;
                        }
                        // A later axis line of the same kind overwrites the earlier one.
                        continue;
                    }
                    if (f.Length != 3 || sName == "") {
                        throw new FormatException();
                    }
                    PointF p = new PointF(Parse_Float(f[1]), Parse_Float(f[2]));
                    clsCommon.DATA_NAME.Add(sName);
                    clsCommon.DATA_POINTS.Add(p);
                    // Names enter DRAWAREA_DATA_ALLNAME once, in order of first appearance, even
                    // when one curve's points are interleaved with another's.
                    if (!clsCommon.DRAWAREA_DATA_ALLNAME.Contains(sName)) {
                        clsCommon.DRAWAREA_DATA_ALLNAME.Add(sName);
                    }
                }
                catch (Exception) {
                    // Every failure on a line, including the FormatExceptions thrown above, is
                    // rewrapped with the 1-based line number. Points from the lines read before it
                    // stay in the shared lists.
                    throw new FormatException("line " + (i + 1) + " cannot be read: " + lines[i]);
                }
            }
            // A file with only axis lines, or only blank lines, is refused.
            if (clsCommon.DATA_POINTS.Count == 0) {
                throw new FormatException("no point in the file");
            }
        }

        private static float Parse_Float(string s)
        {
            // Invariant culture keeps the dot as decimal separator whatever the locale, so it
            // never clashes with the comma field separator.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
