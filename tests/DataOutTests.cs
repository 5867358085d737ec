/*
 * NUnit tests that drive the program through its shared state and real forms. SetUp clears
 * clsCommon, Open reads a file and shows frm9011_DataOut, and Get reads private controls by
 * reflection. Answer handles the modal dialogs that a click opens by matching each open form's
 * runtime type name against a list of steps. Expected numbers follow from the axes: the sample's
 * dialogs show X as 0 to 100 linear and Y as 1 to 1000 log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace DrawTools.Tests {
    [TestFixture]
    public class DataOutTests {

        private static readonly string SAMPLE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../sample.csv");
        private frm9011_DataOut _form;
        private string _dir;

        [SetUp]
        public void SetUp()
        {
            // clsCommon is static and Read_Data_File appends to its lists, so every list and flag
            // a test depends on is reset. Demo mode is on unless a test turns it off.
            clsCommon.gVERSION_DEMO = true;
            clsCommon.gForm_OkCancelFlag = false;
            clsCommon.DRAWAREA_DATA_ALLNAME.Clear();
            clsCommon.DATA_NAME.Clear();
            clsCommon.DATA_POINTS.Clear();
            clsCommon.X_AXIS_SETUP_FLAG = clsCommon.Y_AXIS_SETUP_FLAG = false;
            clsCommon.X_AXIS_LOG_FLAG = clsCommon.Y_AXIS_LOG_FLAG = false;
            clsCommon.OUTPUT_ALL_DATA_FLAG = false;
            clsCommon.DEF_FILE_OUTPUT_FILE = "";
            // Each test writes into its own fresh folder, which TearDown removes with its
            // contents.
            _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(_dir);
        }

        [TearDown]
        public void TearDown()
        {
            if (_form != null) {
                _form.Dispose();
                _form = null;
            }
            Directory.Delete(_dir, true);
        }

        // ---- the start and the window ----

        [Test]
        public void StartReadsSampleAndWindowOpensOnFirstCurve()
        {
            Open(SAMPLE);
            // The demo marker in the title follows from gVERSION_DEMO being true after SetUp.
            Assert.AreEqual(" [データ出力] [デモ版]", _form.Text);
            Assert.AreEqual(16, _form.Icon.Width);
            CollectionAssert.AreEqual(new[] { "curve A", "curve B" }, Get<ComboBox>(_form, "cmbLineName").Items);
            CollectionAssert.AreEqual(new[] { "No.", "curve A [ X ]", "curve A [Y]log" }, Headers());
            // With Y running 1 to 1000 log, a value v sits at fraction log10(v)/3 of the axis:
            // 3.162 is one sixth of the way up and 10 is one third.
            CollectionAssert.AreEqual(new[] { "1,0.000,1.000", "2,25.000,3.162", "3,50.000,10.000", "4,100.000,1000.000" }, Rows());
            Assert.AreEqual("データ総数 : [ 4 ] [ 3 ] ", Get<ToolStripLabel>(_form, "tslMaxDataCnt").Text);
            Assert.AreEqual("座標値変換あり", Get<ToolStripLabel>(_form, "toolConvData").Text);
            Assert.IsTrue(Get<Button>(_form, "btnXaxis").Enabled && Get<Button>(_form, "btnYaxis").Enabled);
            Assert.IsFalse(Get<CheckBox>(_form, "chkAllData").Checked);
        }

        [Test]
        public void StartRefusesMissingOrBadInputWithoutWindow()
        {
            StringWriter err = new StringWriter();
            Console.SetError(err);
            try {
                Assert.AreEqual(1, Program.Main(new string[0]));
                Assert.AreEqual(1, Program.Main(new[] { Path.Combine(_dir, "none.csv") }));
                Assert.AreEqual(1, Program.Main(new[] { Write("X_AXIS,0,0,10,0,0,1") }));
                Assert.AreEqual(1, Program.Main(new[] { Write("curve A,1,2", "", "curve A,1,y") }));
                Assert.AreEqual(1, Program.Main(new[] { Write("Y_AXIS,0,0,0,10,1,10,lg") }));
            }
            finally {
                Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
            }
            string[] lines = err.ToString().Trim().Split('\n');
            Assert.AreEqual(5, lines.Length);
            StringAssert.Contains("no point", lines[2]);
            StringAssert.Contains("line 3", lines[3]);
            StringAssert.Contains("line 1", lines[4]);
            // Main returns before Application.Run on every failure, so no form is opened.
            Assert.AreEqual(0, Application.OpenForms.Count);
        }

        [Test]
        public void ChoosingCurveShowsItAlone()
        {
            Open(SAMPLE);
            Get<CheckBox>(_form, "chkAllData").Checked = true;
            Get<ComboBox>(_form, "cmbLineName").SelectedIndex = 1;
            CollectionAssert.AreEqual(new[] { "No.", "curve B [ X ]", "curve B [Y]log" }, Headers());
            CollectionAssert.AreEqual(new[] { "1,12.500,3.162", "2,62.500,100.000", "3,87.500,316.228" }, Rows());
            Assert.IsFalse(Get<CheckBox>(_form, "chkAllData").Checked);
        }

        [Test]
        public void AllDataShowsCurvesSideBySideAndBack()
        {
            Open(SAMPLE);
            Get<CheckBox>(_form, "chkAllData").Checked = true;
            Assert.AreEqual(5, Headers().Length);
            // Curve B has one point fewer, so its two cells in row 4 are empty and join as
            // trailing commas.
            CollectionAssert.AreEqual(new[] { "1,0.000,1.000,12.500,3.162", "2,25.000,3.162,62.500,100.000",
                                              "3,50.000,10.000,87.500,316.228", "4,100.000,1000.000,," }, Rows());
            Assert.IsTrue(clsCommon.OUTPUT_ALL_DATA_FLAG);

            Get<CheckBox>(_form, "chkAllData").Checked = false;
            CollectionAssert.AreEqual(new[] { "No.", "curve A [ X ]", "curve A [Y]log" }, Headers());
            Assert.AreEqual(4, Rows().Length);
            Assert.IsFalse(clsCommon.OUTPUT_ALL_DATA_FLAG);
        }

        [Test]
        public void TextOutputWritesHeaderAndRows()
        {
            // Output is written only outside demo mode. The first message box is answered OK
            // before the save dialog appears.
            clsCommon.gVERSION_DEMO = false;
            Open(SAMPLE);
            Get<CheckBox>(_form, "chkAllData").Checked = true;
            string path = Path.Combine(_dir, "out.csv");
            // the dialog starts on the last output file: in this test's folder, whatever folder
            // Mono's file dialog remembers
            clsCommon.DEF_FILE_OUTPUT_FILE = Path.Combine(_dir, "last.csv");
            Answer(() => Click(_form, "btnTextOut"),
                   new Step("MessageBoxForm", f => f.DialogResult = DialogResult.OK),
                   new Step("DialogForm", f => {
                       All(f).OfType<ComboBox>().First(c => c.Text == "last.csv").Text = path;
                       All(f).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                   }));
            Assert.AreEqual(path, clsCommon.DEF_FILE_OUTPUT_FILE);
            // The written file has no No. column, its headers name Y without the log mark, and
            // missing cells are written as a space.
            CollectionAssert.AreEqual(new[] { "curve A [ X ],curve A [ Y ],curve B [ X ],curve B [ Y ]",
                                              "0.000,1.000,12.500,3.162", "25.000,3.162,62.500,100.000",
                                              "50.000,10.000,87.500,316.228", "100.000,1000.000, , " }, File.ReadAllLines(path));

            // the same file again, overwritten while it is locked: the failure is reported
            string caption = null;
            // FileShare.None holds the file exclusively, so writing it fails. Save is pressed
            // without a new name, reusing the out.csv path stored by the first output.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) {
                Answer(() => Click(_form, "btnTextOut"),
                       new Step("MessageBoxForm", f => f.DialogResult = DialogResult.OK),
                       new Step("DialogForm", f => All(f).OfType<Button>().First(b => b.Text == "Save").PerformClick()),
                       new Step("MessageBoxForm", f => f.DialogResult = DialogResult.OK),
                       new Step("MessageBoxForm", f => { caption = f.Text; f.DialogResult = DialogResult.OK; }));
            }
            Assert.AreEqual("テキスト出力", caption);
        }

        [Test]
        public void TrialVersionWritesNothing()
        {
            Open(SAMPLE);
            // In demo mode only one message box opens; an unchanged DEF_FILE_OUTPUT_FILE and an
            // empty folder show that nothing was saved.
            Answer(() => Click(_form, "btnTextOut"), new Step("MessageBoxForm", f => f.DialogResult = DialogResult.OK));
            Assert.AreEqual("", clsCommon.DEF_FILE_OUTPUT_FILE);
            Assert.IsEmpty(Directory.GetFiles(_dir));
        }

        [Test]
        public void CancelClosesWithFlagCleared()
        {
            Open(SAMPLE);
            // The flag is set first so that the assertion proves button2 clears it. Close on a
            // shown non-modal form also disposes it.
            clsCommon.gForm_OkCancelFlag = true;
            Click(_form, "button2");
            Assert.IsFalse(clsCommon.gForm_OkCancelFlag);
            Assert.IsTrue(_form.IsDisposed);
        }

        // ---- conversion rules ----

        [Test]
        public void LinearAxesProjectPointsAndGoNegativeBeforeMin()
        {
            // the X axis is tilted: (160, 120) long 200 px
            Open(Write("X_AXIS,100,300,260,420,0,10", "Y_AXIS,100,300,100,100,0,50", "c,50,350", "c,200,200"));
            CollectionAssert.AreEqual(new[] { "No.", "c [ X ]", "c [ Y ]" }, Headers());
            // Each point is projected onto its axis. X runs (160,120) from (100,300), so (50,350)
            // gives (-50·160+50·120)/200² = -0.05 of the axis, and 10 × -0.05 = -0.5. Y runs
            // (0,-200), giving -0.25 and 50 × -0.25 = -12.5. Point (200,200) gives 0.1 and 0.5, so
            // 1.0 and 25.
            CollectionAssert.AreEqual(new[] { "1,-0.500,-12.500", "2,1.000,25.000" }, Rows());
        }

        [Test]
        public void LogXAxisAndUnsetYAxisKeepingPixels()
        {
            Open(Write("X_AXIS,100,300,400,300,1,1000,log", "c,250,120.5"));
            CollectionAssert.AreEqual(new[] { "No.", "c [X]log", "c [ Y ]" }, Headers());
            // X spans 300 px from 1 to 1000 log, and pixel 250 is halfway, so the value is 10^1.5
            // = 31.623. With no Y_AXIS line, Y keeps the pixel value and btnYaxis stays disabled.
            CollectionAssert.AreEqual(new[] { "1,31.623,120.500" }, Rows());
            Assert.AreEqual("座標値変換あり", Get<ToolStripLabel>(_form, "toolConvData").Text);
            Assert.IsTrue(Get<Button>(_form, "btnXaxis").Enabled);
            Assert.IsFalse(Get<Button>(_form, "btnYaxis").Enabled);
        }

        // ---- the axis dialogs ----

        [Test]
        public void AxisDialogsStoreValuesAndRefreshTheGrid()
        {
            Open(SAMPLE);
            string shownX = null, shownY = null;
            Answer(() => Click(_form, "btnXaxis"), new Step("frm9008_XAxis", f => {
                shownX = Fill(f, "1", "1000", true);
                Click(f, "btnOK");
            }));
            Assert.IsTrue(clsCommon.gForm_OkCancelFlag);
            Answer(() => Click(_form, "btnYaxis"), new Step("frm9009_YAxis", f => {
                shownY = Fill(f, "0", "30", false);
                Click(f, "btnOK");
            }));
            // Fill returns what each dialog showed on Load, which are the sample's axis values,
            // before the new ones were typed.
            Assert.AreEqual("0,100,False", shownX);
            Assert.AreEqual("1,1000,True", shownY);
            Assert.AreEqual(new object[] { 1.0, 1000.0, true, 0.0, 30.0, false },
                            new object[] { clsCommon.X_AXIS_VALUE_MIN, clsCommon.X_AXIS_VALUE_MAX, clsCommon.X_AXIS_LOG_FLAG,
                                           clsCommon.Y_AXIS_VALUE_MIN, clsCommon.Y_AXIS_VALUE_MAX, clsCommon.Y_AXIS_LOG_FLAG });

            CollectionAssert.AreEqual(new[] { "No.", "curve A [X]log", "curve A [ Y ]" }, Headers());
            // Row 2's points keep their axis fractions. X at 0.25 becomes 10^(3 × 0.25) = 5.623 on
            // a 1 to 1000 log axis, and Y at one sixth becomes 30/6 = 5.000 on a linear axis.
            Assert.AreEqual("2,5.623,5.000", Rows()[1]);
        }

        [Test]
        public void AxisDialogRefusesEmptyFieldAndCancelStoresNothing()
        {
            Open(SAMPLE);
            clsCommon.gForm_OkCancelFlag = true;
            // The empty min brings up an error box. After it, the same dialog is still open and
            // takes a second step, Cancel.
            Answer(() => Click(_form, "btnXaxis"),
                   new Step("frm9008_XAxis", f => {
                       Fill(f, "", "5", true);
                       Click(f, "btnOK");
                   }),
                   new Step("MessageBoxForm", f => f.DialogResult = DialogResult.OK),
                   new Step("frm9008_XAxis", f => Click(f, "btnCancel")));
            // No stored value changes, and Cancel clears the flag that was set true above.
            Assert.AreEqual(new object[] { 0.0, 100.0, false, false },
                            new object[] { clsCommon.X_AXIS_VALUE_MIN, clsCommon.X_AXIS_VALUE_MAX, clsCommon.X_AXIS_LOG_FLAG, clsCommon.gForm_OkCancelFlag });
        }

        // ---- helpers ----

        private void Open(string aPath)
        {
            // The file is read before the form is built, so the form starts on the loaded data.
            Program.Read_Data_File(aPath);
            _form = new frm9011_DataOut();
            _form.Show();
        }

        private string Write(params string[] lines)
        {
            string path = Path.Combine(_dir, "data.csv");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static T Get<T>(object o, string name)
        {
            FieldInfo field = null;
            // Private fields are not found through a derived type, so the search climbs base
            // types; frm9009_YAxis's controls are declared in frm9008_XAxis. An unknown name
            // climbs past object and throws on the null type.
            for (Type t = o.GetType(); field == null; t = t.BaseType) {
                field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            }
            return (T)field.GetValue(o);
        }

        private static void Click(object o, string name)
        {
            Get<Button>(o, name).PerformClick();
        }

        // Puts new values in an axis dialog's fields and returns what they showed.
        private static string Fill(Form f, string min, string max, bool log)
        {
            TextBox txtMin = Get<TextBox>(f, "txtMin"), txtMax = Get<TextBox>(f, "txtMax");
            CheckBox chkLog = Get<CheckBox>(f, "chkLog");
            string shown = txtMin.Text + "," + txtMax.Text + "," + chkLog.Checked;
            txtMin.Text = min;
            txtMax.Text = max;
            chkLog.Checked = log;
            return shown;
        }

        private DataGridView Grid()
        {
            return Get<DataGridView>(_form, "DataGridView1");
        }

        private string[] Headers()
        {
            return Grid().Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
        }

        private string[] Rows()
        {
            // Cells are joined with commas in column order, so each row reads like one CSV line.
            return Grid().Rows.Cast<DataGridViewRow>()
                         .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.FormattedValue))).ToArray();
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Depth-first: each control comes before its children, which are found at any depth.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private class Step {
            public readonly string TypeName;
            public readonly Action<Form> Act;
            public Step(string typeName, Action<Form> act) { TypeName = typeName; Act = act; }
        }

        // Runs action while a timer answers the modal dialogs it opens, one step each, in order.
        // A modal dialog beyond the steps, or one left unanswered for five seconds, is cancelled
        // and fails the test.
        private static void Answer(Action action, params Step[] steps)
        {
            // next indexes the step to answer, extra counts the dialogs cancelled, and idle counts
            // ticks since the last step was taken.
            int next = 0, extra = 0, idle = 0;
            Timer timer = new Timer();
            timer.Interval = 100;
            // The Windows Forms timer ticks on the UI thread and keeps ticking inside each modal
            // dialog's message loop. That is how it reaches dialogs opened while action is
            // blocked.
            timer.Tick += delegate {
                Form[] open = Application.OpenForms.Cast<Form>().ToArray();
                idle++;
                foreach (Form f in open) {
                    // Only one form is handled per tick, and steps must match in order; the main
                    // window's type matches no step.
                    if (next < steps.Length && f.GetType().Name == steps[next].TypeName) {
                        Step s = steps[next++];
                        idle = 0;
                        // after the tick, so that a dialog the step opens gets ticks too
                        f.BeginInvoke(new Action(() => s.Act(f)));
                        return;
                    }
                }
                foreach (Form f in open) {
                    // Only modal forms are cancelled, so the main window stays open. idle passes
                    // 50 after 51 ticks of 100 ms, which is 5.1 s.
                    if (f.Modal && (next == steps.Length || idle > 50)) {
                        f.DialogResult = DialogResult.Cancel;
                        extra++;
                        return;
                    }
                }
            };
            timer.Start();
            try {
                action();
            }
            finally {
                // The timer is stopped even when action throws, so it cannot answer the dialogs of
                // a later test.
                timer.Stop();
                timer.Dispose();
            }
            // Every step must have been taken, and no cancellation may have happened.
            Assert.AreEqual(steps.Length, next, "dialogs answered");
            Assert.AreEqual(0, extra, "dialogs not expected");
        }
    }
}
