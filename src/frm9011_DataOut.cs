/*
 * Shows the points of named curves in a grid, converts them from drawing coordinates to axis
 * values when an axis is calibrated, and writes the grid to a delimited text file. Curve names,
 * point names, raw points, axis calibration and output settings all come from static fields on
 * clsCommon. GET_Line_SelectData fills the shared arrays _XDATA and _YDATA for one curve, and
 * DATAVIEW_RowData_Add then copies those arrays into that curve's pair of grid columns. For each
 * curve the two calls must run in that order before the next curve is loaded. The combo box and
 * the all-data check box both rebuild the grid from scratch, and text export reads the grid rather
 * than the arrays.
 */
using System;
using System.Drawing;

namespace DrawTools {
    /// <summary>
    /// Settings that outlive the form are kept in clsCommon: the last export path in
    /// DEF_FILE_OUTPUT_FILE, the all-data choice in OUTPUT_ALL_DATA_FLAG, and gForm_OkCancelFlag,
    /// which the cancel button clears and through which the axis dialogs report their result.
    /// </summary>
    public class frm9011_DataOut : System.Windows.Forms.Form {

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        public frm9011_DataOut()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnXaxis;
        private System.Windows.Forms.Button btnTextOut;
        private System.Windows.Forms.CheckBox chkAllData;
        private System.Windows.Forms.ComboBox cmbLineName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStrip toolStripStatus;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel tslXAxis;
        private System.Windows.Forms.ToolStripLabel tslYAxis;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripLabel tslMaxDataCnt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripLabel toolConvData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripLabel tslImageAngle;
        internal System.Windows.Forms.DataGridView DataGridView1;
        private System.Windows.Forms.Button btnYaxis;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm9011_DataOut));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DataGridView1 = new System.Windows.Forms.DataGridView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnYaxis = new System.Windows.Forms.Button();
            this.chkAllData = new System.Windows.Forms.CheckBox();
            this.cmbLineName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnTextOut = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnXaxis = new System.Windows.Forms.Button();
            this.toolStripStatus = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tslXAxis = new System.Windows.Forms.ToolStripLabel();
            this.tslYAxis = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tslMaxDataCnt = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolConvData = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.tslImageAngle = new System.Windows.Forms.ToolStripLabel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.toolStripStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.DataGridView1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(691, 461);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "データ表示";
            // 
            // DataGridView1
            // 
            this.DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridView1.Location = new System.Drawing.Point(3, 15);
            this.DataGridView1.MultiSelect = false;
            this.DataGridView1.Name = "DataGridView1";
            this.DataGridView1.RowHeadersVisible = false;
            this.DataGridView1.RowTemplate.Height = 21;
            this.DataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView1.Size = new System.Drawing.Size(685, 443);
            this.DataGridView1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnYaxis);
            this.groupBox2.Controls.Add(this.chkAllData);
            this.groupBox2.Controls.Add(this.cmbLineName);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnTextOut);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.btnXaxis);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(0, 486);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(691, 94);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // btnYaxis
            // 
            this.btnYaxis.Location = new System.Drawing.Point(415, 54);
            this.btnYaxis.Name = "btnYaxis";
            this.btnYaxis.Size = new System.Drawing.Size(129, 34);
            this.btnYaxis.TabIndex = 23;
            this.btnYaxis.Text = "Y 軸 設 定";
            this.btnYaxis.UseVisualStyleBackColor = true;
            this.btnYaxis.Click += new System.EventHandler(this.btnYaxis_Click);
            // 
            // chkAllData
            // 
            this.chkAllData.AutoSize = true;
            this.chkAllData.Checked = true;
            this.chkAllData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllData.Location = new System.Drawing.Point(247, 22);
            this.chkAllData.Name = "chkAllData";
            this.chkAllData.Size = new System.Drawing.Size(124, 16);
            this.chkAllData.TabIndex = 22;
            this.chkAllData.Text = "すべてのデータを出力";
            this.chkAllData.UseVisualStyleBackColor = true;
            this.chkAllData.CheckedChanged += new System.EventHandler(this.chkAllData_CheckedChanged);
            // 
            // cmbLineName
            // 
            this.cmbLineName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLineName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbLineName.FormattingEnabled = true;
            this.cmbLineName.Location = new System.Drawing.Point(61, 18);
            this.cmbLineName.Name = "cmbLineName";
            this.cmbLineName.Size = new System.Drawing.Size(169, 20);
            this.cmbLineName.TabIndex = 20;
            this.cmbLineName.SelectedIndexChanged += new System.EventHandler(this.cmbLineName_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(8, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 18);
            this.label1.TabIndex = 21;
            this.label1.Text = "曲線名：";
            // 
            // btnTextOut
            // 
            this.btnTextOut.Location = new System.Drawing.Point(6, 54);
            this.btnTextOut.Name = "btnTextOut";
            this.btnTextOut.Size = new System.Drawing.Size(129, 34);
            this.btnTextOut.TabIndex = 18;
            this.btnTextOut.Text = "テキスト出力";
            this.btnTextOut.UseVisualStyleBackColor = true;
            this.btnTextOut.Click += new System.EventHandler(this.btnTextOut_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(556, 54);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(129, 34);
            this.button2.TabIndex = 17;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnXaxis
            // 
            this.btnXaxis.Location = new System.Drawing.Point(280, 54);
            this.btnXaxis.Name = "btnXaxis";
            this.btnXaxis.Size = new System.Drawing.Size(129, 34);
            this.btnXaxis.TabIndex = 16;
            this.btnXaxis.Text = "X 軸 設 定";
            this.btnXaxis.UseVisualStyleBackColor = true;
            this.btnXaxis.Click += new System.EventHandler(this.btnXaxis_Click);
            // 
            // toolStripStatus
            // 
            this.toolStripStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tslXAxis,
            this.tslYAxis,
            this.toolStripSeparator15,
            this.tslMaxDataCnt,
            this.toolStripSeparator16,
            this.toolConvData,
            this.toolStripSeparator19,
            this.tslImageAngle});
            this.toolStripStatus.Location = new System.Drawing.Point(0, 461);
            this.toolStripStatus.Name = "toolStripStatus";
            this.toolStripStatus.Size = new System.Drawing.Size(691, 25);
            this.toolStripStatus.TabIndex = 3;
            this.toolStripStatus.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel1.Text = "軸設定 :";
            // 
            // tslXAxis
            // 
            this.tslXAxis.AutoSize = false;
            this.tslXAxis.Name = "tslXAxis";
            this.tslXAxis.Size = new System.Drawing.Size(90, 22);
            this.tslXAxis.Text = "X-Axis(設定)";
            this.tslXAxis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tslXAxis.ToolTipText = "軸設定";
            // 
            // tslYAxis
            // 
            this.tslYAxis.AutoSize = false;
            this.tslYAxis.Name = "tslYAxis";
            this.tslYAxis.Size = new System.Drawing.Size(90, 22);
            this.tslYAxis.Text = "Y-Axis(設定)";
            this.tslYAxis.ToolTipText = "Y-Axis(設定)";
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // tslMaxDataCnt
            // 
            this.tslMaxDataCnt.Name = "tslMaxDataCnt";
            this.tslMaxDataCnt.Size = new System.Drawing.Size(102, 22);
            this.tslMaxDataCnt.Text = "データ総数 : 100";
            this.tslMaxDataCnt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // toolConvData
            // 
            this.toolConvData.Name = "toolConvData";
            this.toolConvData.Size = new System.Drawing.Size(92, 22);
            this.toolConvData.Text = "座標値変換あり";
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(6, 25);
            // 
            // tslImageAngle
            // 
            this.tslImageAngle.Name = "tslImageAngle";
            this.tslImageAngle.Size = new System.Drawing.Size(0, 22);
            this.tslImageAngle.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // frm9011_DataOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 580);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.toolStripStatus);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frm9011_DataOut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "データ出力";
            this.Load += new System.EventHandler(this.frm9011_DataOut_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStripStatus.ResumeLayout(false);
            this.toolStripStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Holds the number of points of the curve being loaded, then serves as the write index
        /// while the arrays are filled, so after GET_Line_SelectData it equals that count again.
        /// </summary>
        private int _MAX_DATACNT = 0;
        /// <summary>
        /// Raw drawing coordinates of the current curve's points, in the order their names appear
        /// in clsCommon.DATA_NAME.
        /// </summary>
        private float[] _XPOINT = null;
        private float[] _YPOINT = null;

        /// <summary>
        /// The same points after axis conversion; they equal the raw coordinates when the matching
        /// axis is not set up. DATAVIEW_RowData_Add reads them, and every call to
        /// GET_Line_SelectData overwrites them.
        /// </summary>
        private float[] _XDATA = null;
        private float[] _YDATA = null;

        private void frm9011_DataOut_Load(object sender, System.EventArgs e)
        {
            // The title is set here so that the demo variant can replace it just below.
            this.Text = " [データ出力]";
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.TopMost = false;
            System.Windows.Forms.Application.DoEvents();

            if (clsCommon.gVERSION_DEMO) {
                this.Text = " [データ出力] [デモ版]";
            }

            //
            this.cmbLineName.Items.Clear();
            // One combo item per curve name, in list order, so the combo index matches the index
            // into DRAWAREA_DATA_ALLNAME used by the export header.
            foreach (string s in clsCommon.DRAWAREA_DATA_ALLNAME) {
                this.cmbLineName.Items.Add(s);
            }
            // This throws if DRAWAREA_DATA_ALLNAME is empty, because index 0 would not exist.
            // It also clears OUTPUT_ALL_DATA_FLAG, so the saved value is kept first.
            bool bAllData = clsCommon.OUTPUT_ALL_DATA_FLAG;
            // Selecting index 0 fires cmbLineName_SelectedIndexChanged, which builds the
            // single-curve grid and unchecks the check box. Because the designer starts the box
            // checked, that also fires chkAllData_CheckedChanged, which rebuilds the same grid
            // once more.
            this.cmbLineName.SelectedIndex = 0;

            //
            int i, iNumber;
            iNumber = 0;
            string str = "データ総数 : ";
            // Each call reloads the shared arrays for one curve only to read its point count; the
            // grid built above is not touched. With counts 12 and 8 the label reads "データ総数 : [ 12
            // ] [ 8 ] ", and a curve whose load throws shows -1.
            foreach (string s in clsCommon.DRAWAREA_DATA_ALLNAME) {
                i = GET_Line_SelectData(s);
                if (iNumber < i) {
                    iNumber = i;
                }
                str = str + "[ " + i.ToString() + " ] ";
            }
            this.tslMaxDataCnt.Text = str;
            // Export stays disabled when no curve has a point, which includes the case where every
            // count is -1.
            if (iNumber < 1) {
                this.btnTextOut.Enabled = false;
            }

            //
            tslXAxis.Text = clsCommon.X_AXIS_SETUP_FLAG ? "X-Axis(設定)," : "X-Axis(未設定),";
            tslYAxis.Text = clsCommon.Y_AXIS_SETUP_FLAG ? "Y-Axis(設定)" : "Y-Axis(未設定)";
            // Conversion is reported as active when either axis is set up; the other axis then
            // keeps its raw coordinates.
            toolConvData.Text = clsCommon.X_AXIS_SETUP_FLAG || clsCommon.Y_AXIS_SETUP_FLAG ? "座標値変換あり" : "座標値変換なし";

            //
            this.chkAllData.Checked = bAllData;

            // By now the saved all-data choice has been restored; if it was true, that fired
            // chkAllData_CheckedChanged and the grid holds every curve. Each axis button is usable
            // only while its own axis is set up.
            btnXaxis.Enabled = true;
            btnYaxis.Enabled = true;
            if (clsCommon.X_AXIS_SETUP_FLAG == false) {
                btnXaxis.Enabled = false;
            }
            if (clsCommon.Y_AXIS_SETUP_FLAG == false) {
                btnYaxis.Enabled = false;
            }
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            // Clearing the shared flag tells the code that opened this form that it was cancelled;
            // the flag is global, so it also replaces any value an axis dialog left there.
            clsCommon.gForm_OkCancelFlag = false;
            this.Close();
        }

        //X軸設定
        private void btnXaxis_Click(object sender, System.EventArgs e)
        {
            // The axis dialog is modal and is disposed straight after it closes. When it closes
            // with OK, the grid is rebuilt with the values it stored.
            System.Windows.Forms.Form oneForm = new frm9008_XAxis();

            this.ShowInTaskbar = true;
            oneForm.ShowDialog();
            oneForm.Dispose();
            if (clsCommon.gForm_OkCancelFlag == true) {
                // Calling the check-box handler directly rebuilds the grid in the current mode, so
                // the converted values and log headers follow the new axis settings.
                chkAllData_CheckedChanged(this, System.EventArgs.Empty);
            }
            this.ShowInTaskbar = true;
            this.Activate();
        }

        private void btnYaxis_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Form oneForm = new frm9009_YAxis();

            this.ShowInTaskbar = true;
            oneForm.ShowDialog();
            oneForm.Dispose();
            // Same refresh as for the X axis: the whole grid is rebuilt from clsCommon in the
            // current single-curve or all-curve mode.
            if (clsCommon.gForm_OkCancelFlag == true) {
                chkAllData_CheckedChanged(this, System.EventArgs.Empty);
            }
            this.ShowInTaskbar = true;
            this.Activate();
        }

        //テキスト出力
        private void btnTextOut_Click(object sender, System.EventArgs e)
        {
            //
            if (clsCommon.gVERSION_DEMO == true) {
                // The demo build stops here, before any prompt or file access.
                System.Windows.Forms.MessageBox.Show("「お試し版」のため選択できません。",
                               "「お試し版」",
                               System.Windows.Forms.MessageBoxButtons.OK,
                               System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            //
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("テキスト出力しても、よろしいですか？",
                           "テキスト出力確認",
                           System.Windows.Forms.MessageBoxButtons.OKCancel,
                           System.Windows.Forms.MessageBoxIcon.Warning,
                           System.Windows.Forms.MessageBoxDefaultButton.Button2);
            // The default button is Cancel, so pressing Enter at this prompt ends the export
            // without writing.
            if (result == System.Windows.Forms.DialogResult.Cancel) {
                return;
            }

            //ファイル名取得
            System.Windows.Forms.SaveFileDialog sSaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            // The dialog starts from the last path used, split into file and directory parts by
            // clsCommon helpers.
            sSaveFileDialog1.FileName = clsCommon.Get_File_Name(clsCommon.DEF_FILE_OUTPUT_FILE);
            sSaveFileDialog1.InitialDirectory = clsCommon.Get_Directory_Name(clsCommon.DEF_FILE_OUTPUT_FILE);
            sSaveFileDialog1.Filter = "テキストファイル(*.CSV;*.csv)|*.CSV;*.csv" +
                                      "|テキストファイル(*.TXT;*.txt)|*.TXT;*.txt" +
                                      "|すべてのファイル(*.*)|*.*";
            sSaveFileDialog1.FilterIndex = 1;
            sSaveFileDialog1.Title = "保存先のファイルを選択してください";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // wherever the user browsed.
            sSaveFileDialog1.RestoreDirectory = true;
            sSaveFileDialog1.OverwritePrompt = true;
            sSaveFileDialog1.CheckPathExists = true;
            if (sSaveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // The chosen path is saved before writing, so it is remembered even if the export
                // then fails.
                clsCommon.DEF_FILE_OUTPUT_FILE = sSaveFileDialog1.FileName.Trim();
            }
            else {
                return;
            }

            // Any failure while writing is caught here and shown to the user.
            try {

                string str = "";
                string str_delimiter = "";

                // The column count includes the No. column at index 0, which the detail loop
                // skips.
                int iColumnCnt = this.DataGridView1.ColumnCount;
                int iRowCnt = this.DataGridView1.RowCount;

                int iSelectLine = this.cmbLineName.SelectedIndex;
                // The header follows the check box, while the detail rows follow the grid's
                // columns; they agree because every change of the check box rebuilds the grid.
                bool bAll = this.chkAllData.Checked;

                // The file is overwritten, not appended, in the system default encoding. If it
                // cannot be opened, the outer catch reports it before the form is disabled.
                System.IO.StreamWriter resultWriter = new System.IO.StreamWriter(clsCommon.DEF_FILE_OUTPUT_FILE, false, System.Text.Encoding.Default);
                this.Enabled = false;

                try {
                    //ヘッダ部
                    str = "";
                    // For curves A and B the header is "A [ X ],A [ Y ],B [ X ],B [ Y ]"; the
                    // delimiter is left out only while the line is still blank. Unlike the grid
                    // headers, this header never carries a log marker.
                    if (bAll == true) {
                        //全システムの出力
                        foreach (string s in clsCommon.DRAWAREA_DATA_ALLNAME) {
                            str_delimiter = ",";
                            if (str.Trim() == "") {
                                str_delimiter = "";
                            }
                            str = str + str_delimiter + s.Trim() + " [ X ]," + s.Trim() + " [ Y ]";
                        }
                    }
                    else {
                        //選択したシステムの出力
                        str_delimiter = ",";
                        if (str.Trim() == "") {
                            str_delimiter = "";
                        }
                        // The combo index picks the same name the grid columns were built from.
                        str = str + str_delimiter + clsCommon.DRAWAREA_DATA_ALLNAME[iSelectLine].Trim() + " [ X ]," + clsCommon.DRAWAREA_DATA_ALLNAME[iSelectLine].Trim() + " [ Y ]";
                    }
                    resultWriter.WriteLine(str);

                    //明細部
                    float fValue;
                    int iRows;
                    int iCols;

                    // Rows are written in the grid's current order, so a sort by an X column
                    // carries over into the file.
                    for (iRows = 0; iRows < iRowCnt; iRows++) {
                        // "#" marks a line with no cell yet; the first cell replaces it, so the
                        // line starts without a delimiter. If the grid had only the No. column,
                        // the line would stay "#".
                        str = "#";
                        for (iCols = 1; iCols < iColumnCnt; iCols++) {
                            str_delimiter = ",";
                            if (str.Trim() == "#") {
                                str = "";
                                str_delimiter = "";
                            }
                            if (this.DataGridView1.Rows[iRows].Cells[iCols].Value == null) {
                                // Empty cells, found where one curve has fewer points than
                                // another, become a single space so later columns stay aligned.
                                str = str + str_delimiter + " ";
                            }
                            else {
                                // The cell value is parsed back and formatted with OUTPUT_FORMAT.
                                // Text that float.Parse cannot read throws, and the outer handler
                                // reports it.
                                fValue = float.Parse(this.DataGridView1.Rows[iRows].Cells[iCols].Value.ToString());
                                str = str + str_delimiter + fValue.ToString(clsCommon.OUTPUT_FORMAT);
                            }
                        }
                        resultWriter.WriteLine(str);
                        // DoEvents keeps the window responsive during long exports. The window is
                        // disabled until the file is closed, so the grid cannot change meanwhile.
                        System.Windows.Forms.Application.DoEvents();
                    }
                    // Closing here flushes the file. The Dispose in finally repeats harmlessly on
                    // this path and is the one that releases the file when writing throws, keeping
                    // the lines written so far.
                    resultWriter.Close();
                    resultWriter.Dispose();
                }
                finally {
                    if (resultWriter != null) resultWriter.Dispose();
                    // The form is re-enabled after both success and failure.
                    this.Enabled = true;
                }
            }
            catch (System.Exception ex) {
                string s = ex.Message;
                System.Windows.Forms.MessageBox.Show("テキスト出力に失敗しました。\n" + s,
                               "テキスト出力",
                               System.Windows.Forms.MessageBoxButtons.OK,
                               System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        //指定曲線のデータ件数取得
        private int GET_Line_SelectData(string aLineNameStr)
        {
            // Returns the number of points of the named curve, or -1 if anything throws. As a side
            // effect it rebuilds all four point arrays for that curve.
            int iRetInt = 0;

            try {

                int iCnt = 0;

                //描画集合の件数取得
                _MAX_DATACNT = 0;
                // Names are compared after trimming both sides, so " A" and "A " count as the same
                // curve. DATA_NAME and DATA_POINTS are parallel: the i-th name labels the i-th
                // point.
                foreach (string s in clsCommon.DATA_NAME) {
                    if (aLineNameStr.Trim() == s.Trim()) {
                        _MAX_DATACNT++;
                    }
                }

                //描画集合のX座標Y座標
                System.Array.Resize(ref _XPOINT, _MAX_DATACNT);
                System.Array.Resize(ref _YPOINT, _MAX_DATACNT);
                // Resize keeps old contents up to the new length, so the arrays are cleared
                // explicitly. A curve with no points leaves them at length zero.
                System.Array.Clear(_XPOINT, 0, _XPOINT.Length);
                System.Array.Clear(_YPOINT, 0, _YPOINT.Length);

                //データ表示用の値
                System.Array.Resize(ref _XDATA, _MAX_DATACNT);
                System.Array.Resize(ref _YDATA, _MAX_DATACNT);
                System.Array.Clear(_XDATA, 0, _XDATA.Length);
                System.Array.Clear(_YDATA, 0, _YDATA.Length);

                //
                PointF pB = new PointF(0, 0);

                //X軸設定
                PointF pA = new PointF(0, 0);
                PointF pP1 = new PointF(0, 0);
                PointF pP2 = new PointF(0, 0);
                PointF pX1 = new PointF(0, 0);

                //
                double dXAll, dYAll;
                double dA1, dP21;
                double dA2, dP22;

                //
                iCnt = 0;
                // Reset to act as the write position, which counts up to the same total as the
                // first pass.
                _MAX_DATACNT = 0;

                foreach (string s in clsCommon.DATA_NAME) {
                    if (aLineNameStr.Trim() == s.Trim()) {
                        //読み込みデータ
                        _XPOINT[_MAX_DATACNT] = clsCommon.DATA_POINTS[iCnt].X;
                        _YPOINT[_MAX_DATACNT] = clsCommon.DATA_POINTS[iCnt].Y;

                        //-------------- X軸変換 --------------
                        _XDATA[_MAX_DATACNT] = _XPOINT[_MAX_DATACNT];
                        if (clsCommon.X_AXIS_SETUP_FLAG == true) {
                            pB = clsCommon.DATA_POINTS[iCnt];

                            // The axis runs from the calibration start point, which maps to
                            // X_AXIS_VALUE_MIN, to the end point, which maps to X_AXIS_VALUE_MAX.
                            // Both points are truncated to whole pixels.
                            pA = new PointF((int)clsCommon.X_AXIS_POINTX_MIN, (int)clsCommon.X_AXIS_POINTY_MIN);
                            pP1 = new PointF((int)clsCommon.X_AXIS_POINTX_MAX, (int)clsCommon.X_AXIS_POINTY_MAX);
                            // The point is projected onto the axis line, so a point off the line
                            // still gets a position along it.
                            pX1 = GET_PerpPoint(pA, pP1, pB);

                            dXAll = GET_Dist(pA, pP1);
                            dA1 = GET_Dist(pA, pX1);
                            // A distance carries no sign; a foot left of the start point lies
                            // before the start and gives a value below the minimum.
                            if (pX1.X < pA.X) {
                                dA1 = -dA1;
                            }

                            // Linear interpolation. With the axis from (100,400) to (500,400),
                            // values 0 to 10 and a point at (300,250), the foot is (300,400), dA1
                            // is 200 of 400, and the value is 5.
                            _XDATA[_MAX_DATACNT] = (float)(clsCommon.X_AXIS_VALUE_MIN + (clsCommon.X_AXIS_VALUE_MAX - clsCommon.X_AXIS_VALUE_MIN) * dA1 / dXAll);

                            //対数の場合
                            if (clsCommon.X_AXIS_LOG_FLAG == true) {
                                // Log scale interpolates the exponent: with values 1 to 1000 and
                                // the same half-way point, 0 + 3 × 0.5 = 1.5 and the value is
                                // 10^1.5, about 31.62. A minimum or maximum of zero or less makes
                                // Math.Log10 return NaN or negative infinity rather than throw.
                                dP21 = Math.Log10(clsCommon.X_AXIS_VALUE_MIN) + ((Math.Log10(clsCommon.X_AXIS_VALUE_MAX) - Math.Log10(clsCommon.X_AXIS_VALUE_MIN)) * dA1 / dXAll);
                                _XDATA[_MAX_DATACNT] = (float)Math.Pow(10, dP21);
                            }
                        }

                        //-------------- Y軸変換 --------------
                        _YDATA[_MAX_DATACNT] = _YPOINT[_MAX_DATACNT];
                        if (clsCommon.Y_AXIS_SETUP_FLAG == true) {
                            pB = clsCommon.DATA_POINTS[iCnt];

                            // The Y axis is measured the same way against its own start and end
                            // points.
                            pA = new PointF((int)clsCommon.Y_AXIS_POINTX_MIN, (int)clsCommon.Y_AXIS_POINTY_MIN);
                            pP2 = new PointF((int)clsCommon.Y_AXIS_POINTX_MAX, (int)clsCommon.Y_AXIS_POINTY_MAX);
                            pX1 = GET_PerpPoint(pA, pP2, pB);

                            dYAll = GET_Dist(pA, pP2);
                            dA2 = GET_Dist(pA, pX1);
                            // Drawing Y grows downward, so a foot below the start point lies
                            // before it. With the axis from (100,400) to (100,0) and values 0 to
                            // 100, a point at y 300 gives 25 and one at y 500 gives -25.
                            if (pX1.Y > pA.Y) {
                                dA2 = -dA2;
                            }

                            _YDATA[_MAX_DATACNT] = (float)(clsCommon.Y_AXIS_VALUE_MIN + (clsCommon.Y_AXIS_VALUE_MAX - clsCommon.Y_AXIS_VALUE_MIN) * dA2 / dYAll);

                            //対数の場合
                            if (clsCommon.Y_AXIS_LOG_FLAG == true) {
                                dP22 = Math.Log10(clsCommon.Y_AXIS_VALUE_MIN) + ((Math.Log10(clsCommon.Y_AXIS_VALUE_MAX) - Math.Log10(clsCommon.Y_AXIS_VALUE_MIN)) * dA2 / dYAll);
                                _YDATA[_MAX_DATACNT] = (float)Math.Pow(10, dP22);
                            }
                        }

                        // Advances only for matching names, so it is both the write index and, at
                        // the end, the count.
                        _MAX_DATACNT++;
                    }
                    // Advances for every entry so it stays aligned with DATA_POINTS.
                    iCnt++;
                    System.Windows.Forms.Application.DoEvents();
                }

                //描画集合のイメージ
                iRetInt = _MAX_DATACNT;
            }
            catch (System.Exception ex) {
                string s = ex.Message;
                // The arrays stay as far as they were filled. Only the load method reads this
                // return value.
                iRetInt = -1;
            }
            return (iRetInt);
        }

        //DataGridView1(列設定-No)
        private void DATAVIEW_Columns_AddNumber()
        {
            // The grid is filled only by code, so the empty new-row line is turned off.
            this.DataGridView1.AllowUserToAddRows = false;
            try {
                string sColName = "No";

                string sColCaption = "No.";

                System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewCol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dataGridViewCol1.DataPropertyName = sColName;
                dataGridViewCol1.Name = sColName;
                dataGridViewCol1.HeaderText = sColCaption;

                dataGridViewCol1.Width = 60;
                //使用可能値
                //DataGridViewAutoSizeColumnMode列のサイズを調整するモードを指定します。
                //Values
                //AllCells     	列内のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //AllCellsExceptHeader    	列内の列ヘッダー以外のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //ColumnHeader    	列ヘッダー内のテキストに基づいて、列のサイズが調整されます。
                //DisplayedCells    	表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //DisplayedCellsExceptHeader    	列ヘッダー以外の、表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //Fill     	現在のDataGridView の表示スペースに合わせて列のサイズが調整されます。
                //None    	列のサイズを自身では調整することはできません。 列の幅は、ユーザーの入力またはプログラムによる操作に基づいて調整されます。


                dataGridViewCol1.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                dataGridViewCol1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
                dataGridViewCol1.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;

                // This column must come first: other code writes the row number to cell 0 and
                // places curve n at cells 2n-1 and 2n.
                this.DataGridView1.Columns.Add(dataGridViewCol1);

            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
        }

        //DataGridView1(列設定)
        private void DATAVIEW_Columns_Add(string aColumnNameStr, int aNumber)
        {
            this.DataGridView1.AllowUserToAddRows = false;

            try {

                string sColName;
                string sColCaption;

                //-------------- X軸変換 --------------
                sColName = "DataX" + aNumber.ToString().Trim();
                sColCaption = aColumnNameStr.Trim() + " [ X ]";
                // The header gets a log marker when the axis is logarithmic; the values themselves
                // were already converted by GET_Line_SelectData.
                if (clsCommon.X_AXIS_LOG_FLAG == true) {
                    sColCaption = aColumnNameStr.Trim() + " [X]log";
                }

                System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewCol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dataGridViewCol1.DataPropertyName = sColName;
                dataGridViewCol1.Name = sColName;
                dataGridViewCol1.HeaderText = sColCaption;

                dataGridViewCol1.Width = 100;
                //使用可能値
                //DataGridViewAutoSizeColumnMode列のサイズを調整するモードを指定します。
                //Values
                //AllCells     	列内のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //AllCellsExceptHeader    	列内の列ヘッダー以外のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //ColumnHeader    	列ヘッダー内のテキストに基づいて、列のサイズが調整されます。
                //DisplayedCells    	表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //DisplayedCellsExceptHeader    	列ヘッダー以外の、表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //Fill     	現在のDataGridView の表示スペースに合わせて列のサイズが調整されます。
                //None    	列のサイズを自身では調整することはできません。 列の幅は、ユーザーの入力またはプログラムによる操作に基づいて調整されます。

                dataGridViewCol1.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                dataGridViewCol1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
                dataGridViewCol1.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                // The X column can be sorted but the Y column cannot. Sorting reorders whole rows,
                // so the pairs of every curve move together. Its cells hold numbers, so it sorts by
                // value.
                dataGridViewCol1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic; // ソート可能に設定
                // The format only affects how the X column displays its float cells. The Y cells
                // hold text that is already formatted, so their column sets none.
                dataGridViewCol1.DefaultCellStyle.Format = clsCommon.OUTPUT_FORMAT;

                this.DataGridView1.Columns.Add(dataGridViewCol1);

                //-------------- Y軸変換 --------------
                sColName = "DataY" + aNumber.ToString().Trim();
                sColCaption = aColumnNameStr.Trim() + " [ Y ]";
                if (clsCommon.Y_AXIS_LOG_FLAG == true) {
                    sColCaption = aColumnNameStr.Trim() + " [Y]log";
                }

                System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewCol2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dataGridViewCol2.DataPropertyName = sColName;
                dataGridViewCol2.Name = sColName;
                dataGridViewCol2.HeaderText = sColCaption;

                dataGridViewCol2.Width = 100;
                //使用可能値
                //DataGridViewAutoSizeColumnMode列のサイズを調整するモードを指定します。
                //Values
                //AllCells     	列内のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //AllCellsExceptHeader    	列内の列ヘッダー以外のいずれかのセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //ColumnHeader    	列ヘッダー内のテキストに基づいて、列のサイズが調整されます。
                //DisplayedCells    	表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //DisplayedCellsExceptHeader    	列ヘッダー以外の、表示されている行の列内の任意のセルに含まれるコンテンツに基づいて、列のサイズが調整されます。
                //Fill     	現在のDataGridView の表示スペースに合わせて列のサイズが調整されます。
                //None    	列のサイズを自身では調整することはできません。 列の幅は、ユーザーの入力またはプログラムによる操作に基づいて調整されます。

                dataGridViewCol2.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                dataGridViewCol2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
                dataGridViewCol2.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                dataGridViewCol2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable; // ソート不能に設定

                this.DataGridView1.Columns.Add(dataGridViewCol2);
            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
        }

        //DataGridView1(行明細を追加)
        private void DATAVIEW_RowData_Add(string aColumnNameStr, int aNumber)
        {
            try {
                int i;
                int iNumber = 0;

                int iIndex = 0;

                this.DataGridView1.AllowUserToAddRows = false;

                // Existing rows are reused, so curves after the first fill their own column pair
                // in them instead of appending. If a later curve has 7 points and the grid has 5
                // rows, two rows are added and the earlier curves' cells in them stay empty.
                int iRowCount = this.DataGridView1.Rows.Count;
                iNumber = 0;
                iIndex = 0;

                i = 0;
                foreach (float f in _XDATA) {
                    iNumber = iIndex + 1;

                    //既存データ上書き処理
                    if (i >= iRowCount) {
                        this.DataGridView1.Rows.Add();
                    }

                    //データ設定
                    this.DataGridView1.Rows[i].Cells[0].Value = iNumber.ToString();
                    // X is stored as a float, so sorting compares numbers; Y is stored as text
                    // formatted with OUTPUT_FORMAT, which export parses back.
                    this.DataGridView1.Rows[i].Cells[(aNumber * 2) - 1].Value = _XDATA[iIndex];
                    this.DataGridView1.Rows[i].Cells[(aNumber * 2)].Value = _YDATA[iIndex].ToString(clsCommon.OUTPUT_FORMAT);

                    iIndex++;

                    i++;
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
        }

        private void cmbLineName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //通常処理
            try {
                string sLineNameStr;
                int iNumber;

                // With a drop-down list, Text is the selected curve name.
                sLineNameStr = this.cmbLineName.Text.Trim();
                iNumber = 1;

                // The arrays must be loaded before DATAVIEW_RowData_Add runs; clearing the grid
                // afterwards does not touch them.
                GET_Line_SelectData(sLineNameStr);

                this.DataGridView1.Rows.Clear();
                this.DataGridView1.Columns.Clear();

                DATAVIEW_Columns_AddNumber();

                DATAVIEW_Columns_Add(sLineNameStr, iNumber);

                DATAVIEW_RowData_Add(sLineNameStr, iNumber);

                // Any selection change returns to single-curve mode. The flag is set first, so
                // that if unchecking fires chkAllData_CheckedChanged, that handler stores the same
                // false value.
                clsCommon.OUTPUT_ALL_DATA_FLAG = false;
                this.chkAllData.Checked = clsCommon.OUTPUT_ALL_DATA_FLAG;
            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
        }

        private void chkAllData_CheckedChanged(object sender, System.EventArgs e)
        {
            try {
                // Both branches rebuild the grid from nothing, so repeated calls from the axis
                // buttons leave no stale columns.
                if (this.chkAllData.Checked == false) {

                    string sLineNameStr;
                    int iNumber;

                    sLineNameStr = this.cmbLineName.Text.Trim();
                    iNumber = 1;

                    this.DataGridView1.Rows.Clear();
                    this.DataGridView1.Columns.Clear();

                    //
                    DATAVIEW_Columns_AddNumber();

                    // The arrays only need to be loaded before the rows are added; their order
                    // against column creation does not matter.
                    GET_Line_SelectData(sLineNameStr);

                    DATAVIEW_Columns_Add(sLineNameStr, iNumber);

                    DATAVIEW_RowData_Add(sLineNameStr, iNumber);

                    //
                    clsCommon.OUTPUT_ALL_DATA_FLAG = this.chkAllData.Checked;
                }
                else {
                    this.DataGridView1.Rows.Clear();
                    this.DataGridView1.Columns.Clear();

                    //
                    DATAVIEW_Columns_AddNumber();

                    int i;
                    // Curve numbers start at 1 and follow list order, the same order the export
                    // header uses.
                    i = 1;

                    //明細部
                    foreach (string s in clsCommon.DRAWAREA_DATA_ALLNAME) {
                        // Each curve overwrites the shared arrays, so its rows must be added
                        // before the next curve is loaded.
                        GET_Line_SelectData(s);

                        DATAVIEW_Columns_Add(s, i);

                        DATAVIEW_RowData_Add(s, i);

                        i++;
                    }

                    //
                    clsCommon.OUTPUT_ALL_DATA_FLAG = this.chkAllData.Checked;

                    System.Windows.Forms.Application.DoEvents();
                }

            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Intersects the infinite lines through p1-p2 and q1-q2. m is the cross product of the two
        /// directions; when it is zero the lines are parallel or coincide, true is returned and Rp
        /// is left unchanged, otherwise Rp is set and false is returned.
        /// </summary>
        private bool GET_FindCross(System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Point q1, System.Drawing.Point q2, ref System.Drawing.PointF Rp)
        {
            double p1x = p1.X;
            double p1y = p1.Y;
            double p2x = (double)p2.X - (double)p1.X;
            double p2y = (double)p2.Y - (double)p1.Y;

            double q1x = q1.X;
            double q1y = q1.Y;
            double q2x = (double)q2.X - (double)q1.X;
            double q2y = (double)q2.Y - (double)q1.Y;

            double m = q2x * p2y - p2x * q2y;
            if (m == 0) {
                return true;
            }

            double d = q1x - p1x;
            double e = q1y - p1y;
            // t2 is the position along p1-p2 where the lines meet and is not limited to 0..1, so
            // the point can lie beyond either segment. For p1 (0,0), p2 (10,10), q1 (0,10), q2
            // (10,0): m is 200, t2 is 0.5, and Rp is (5,5).
            double t2 = (q2x * e - q2y * d) / m;
            double t1 = (p2x * e - p2y * d) / m;

            // The coordinates are truncated toward zero to whole numbers even though Rp is a
            // PointF.
            Rp.X = (int)(p1x + p2x * t2);
            Rp.Y = (int)(p1y + p2y * t2);

            return false;
        }

        /// <summary>
        /// Returns the foot of the perpendicular from aP to the line through aA and aB.
        /// </summary>
        private PointF GET_PerpPoint(PointF aA, PointF aB, PointF aP)
        {
            PointF pRet = new PointF();
            try {
                pRet = new PointF(0, 0);

                // dA·x + dB·y + dC = 0 is the line through aA and aB.
                double dA = aB.Y - aA.Y;
                double dB = aA.X - aB.X;
                double dC = -dA * aA.X - dB * aA.Y;

                // If aA equals aB, d1 is zero and the double divisions give NaN coordinates rather
                // than an exception, so the catch does not run.
                double d1 = GET_Dist(aA, aB);
                // (A2, B2) is the unit normal of the line: the direction from aA to aB turned a
                // quarter turn.
                double A2 = -((double)aB.Y - (double)aA.Y) / d1;
                double B2 = ((double)aB.X - (double)aA.X) / d1;

                // The denominator works out to -d1, so d2 is the signed distance from aP to the
                // line, and moving aP by d2 along the normal lands on it. For A (100,400), B
                // (500,400), P (300,250): the normal is (0,1), d2 is 150, and the foot is
                // (300,400).
                double d2 = -(dA * aP.X + dB * aP.Y + dC) / (dA * A2 + dB * B2);

                pRet.X = (float)(aP.X + d2 * A2);
                pRet.Y = (float)(aP.Y + d2 * B2);
                return pRet;
            }
            catch (System.Exception ex) {
                string s = ex.Message;
                pRet = new PointF(0, 0);
                return (pRet);
            }
        }

        private double GET_Dist(PointF aA, PointF aB)
        {
            double dRetValue = 0;

            try {
                double x1 = aA.X;
                double y1 = aA.Y;
                double x2 = aB.X;
                double y2 = aB.Y;

                // Euclidean distance in double precision; raising to the power 0.5 takes the
                // square root.
                dRetValue = Math.Pow((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1), 0.5);
            }
            catch (System.Exception ex) {
                string s = ex.Message;
            }
            return (dRetValue);
        }
    }
}
