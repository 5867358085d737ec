/*
 * Dialog that edits the value range and log flag of one axis in clsCommon; the constructor's flag
 * picks X or Y, and frm9009_YAxis passes true. Load copies the stored values into the fields, and
 * OK writes them back only when both fields parse as numbers. Both buttons set gForm_OkCancelFlag
 * before closing, so the caller can read the outcome afterwards. The axis pixel positions and
 * setup flags are never touched.
 */
using System;

namespace DrawTools {
    /// <summary>
    /// X軸設定: the values at the X axis' min and max points, and whether the axis is log.
    /// frm9009_YAxis is the same dialog for the Y axis.
    /// </summary>
    public class frm9008_XAxis : System.Windows.Forms.Form {

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.CheckBox chkLog;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        //Y軸の設定か
        private bool _YAXIS = false;

        public frm9008_XAxis() : this(false)
        {
        }

        /// <summary>
        /// The title is changed after InitializeComponent, which sets the X title; in the other
        /// order every dialog would be titled for X.
        /// </summary>
        protected frm9008_XAxis(bool aYAxis)
        {
            InitializeComponent();
            _YAXIS = aYAxis;
            if (_YAXIS) {
                this.Text = "Y 軸 設 定";
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.chkLog = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "最小値";
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(70, 12);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(120, 19);
            this.txtMin.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Text = "最大値";
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(70, 39);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(120, 19);
            this.txtMax.TabIndex = 1;
            // 
            // chkLog
            // 
            this.chkLog.AutoSize = true;
            this.chkLog.Location = new System.Drawing.Point(70, 66);
            this.chkLog.Name = "chkLog";
            this.chkLog.TabIndex = 2;
            this.chkLog.Text = "対数";
            this.chkLog.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(12, 94);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 30);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(105, 94);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frm9008_XAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(204, 136);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtMin);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.chkLog);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frm9008_XAxis";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "X 軸 設 定";
            this.Load += new System.EventHandler(this.frm9008_XAxis_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void frm9008_XAxis_Load(object sender, System.EventArgs e)
        {
            if (_YAXIS) {
                // ToString here and TryParse in btnOK_Click both use the current culture, so a
                // shown value reads back in the same format.
                txtMin.Text = clsCommon.Y_AXIS_VALUE_MIN.ToString();
                txtMax.Text = clsCommon.Y_AXIS_VALUE_MAX.ToString();
                chkLog.Checked = clsCommon.Y_AXIS_LOG_FLAG;
            }
            else {
                txtMin.Text = clsCommon.X_AXIS_VALUE_MIN.ToString();
                txtMax.Text = clsCommon.X_AXIS_VALUE_MAX.ToString();
                chkLog.Checked = clsCommon.X_AXIS_LOG_FLAG;
            }
        }

        //OK
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            double dMin = 0, dMax = 0;
            string sField = "";
            // Min is checked first, so when both fields are bad only 最小値 is named and max is not
            // parsed.
            if (!double.TryParse(txtMin.Text, out dMin)) {
                sField = "最小値";
            }
            else if (!double.TryParse(txtMax.Text, out dMax)) {
                sField = "最大値";
            }
            if (sField != "") {
                System.Windows.Forms.MessageBox.Show(sField + "を数値で入力してください。", this.Text,
                               System.Windows.Forms.MessageBoxButtons.OK,
                               System.Windows.Forms.MessageBoxIcon.Error);
                // Returning leaves the dialog open and the stored values unchanged.
                return;
            }

            if (_YAXIS) {
                clsCommon.Y_AXIS_VALUE_MIN = dMin;
                clsCommon.Y_AXIS_VALUE_MAX = dMax;
                clsCommon.Y_AXIS_LOG_FLAG = chkLog.Checked;
            }
            else {
                clsCommon.X_AXIS_VALUE_MIN = dMin;
                clsCommon.X_AXIS_VALUE_MAX = dMax;
                clsCommon.X_AXIS_LOG_FLAG = chkLog.Checked;
            }
            clsCommon.gForm_OkCancelFlag = true;
            this.Close();
        }

        //キャンセル
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            clsCommon.gForm_OkCancelFlag = false;
            this.Close();
        }
    }
}
