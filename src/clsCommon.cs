using System.Collections.Generic;
using System.Drawing;

namespace DrawTools {
    /// <summary>
    /// Values shared by the forms of the program.
    /// </summary>
    public static class clsCommon {

        //お試し版 (nothing in the program clears it)
        public static bool gVERSION_DEMO = true;

        //直前のダイアログの終了方法 (OK = true)
        public static bool gForm_OkCancelFlag = false;

        //曲線名 (each once, in order)
        public static List<string> DRAWAREA_DATA_ALLNAME = new List<string>();

        //読み込みデータ: curve name and pixel position of every point
        public static List<string> DATA_NAME = new List<string>();
        public static List<PointF> DATA_POINTS = new List<PointF>();

        public static bool X_AXIS_SETUP_FLAG = false;
        public static bool Y_AXIS_SETUP_FLAG = false;
        public static bool X_AXIS_LOG_FLAG = false;
        public static bool Y_AXIS_LOG_FLAG = false;
        public static bool OUTPUT_ALL_DATA_FLAG = false;

        //X軸: pixel positions of the min and max points, and the values there
        public static float X_AXIS_POINTX_MIN = 0;
        public static float X_AXIS_POINTY_MIN = 0;
        public static float X_AXIS_POINTX_MAX = 0;
        public static float X_AXIS_POINTY_MAX = 0;
        public static double X_AXIS_VALUE_MIN = 0;
        public static double X_AXIS_VALUE_MAX = 0;

        //Y軸
        public static float Y_AXIS_POINTX_MIN = 0;
        public static float Y_AXIS_POINTY_MIN = 0;
        public static float Y_AXIS_POINTX_MAX = 0;
        public static float Y_AXIS_POINTY_MAX = 0;
        public static double Y_AXIS_VALUE_MIN = 0;
        public static double Y_AXIS_VALUE_MAX = 0;

        //出力書式
        public static string OUTPUT_FORMAT = "0.000";

        //前回の出力ファイル
        public static string DEF_FILE_OUTPUT_FILE = "";

        //ファイル名取得
        public static string Get_File_Name(string aPath)
        {
            return System.IO.Path.GetFileName(aPath);
        }

        //フォルダ名取得
        public static string Get_Directory_Name(string aPath)
        {
            if (aPath == "") {
                return "";
            }
            return System.IO.Path.GetDirectoryName(aPath);
        }
    }
}
