/*
 * Shows a TestRunner's test cases in a grid window, runs all, failed, passed or selected tests
 * from a right-click menu, and reports the results. Runner must be set and AddTestCases called
 * before any menu action, because every handler reads Runner.TestCases by grid row index. Each run
 * goes through RunTestCases: Runner.Run sets results, then every grid row is refreshed, a coloured
 * summary is written to the rich text box, and an HTML report is built from a template file. The
 * status bitmaps are static and shared by all windows.
 */
namespace DRAVEVIO.Robotics.CAMConvert.TestFramework
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;

  public class TestExplorer : Form
  {
    /// <summary>
    /// Must be assigned before AddTestCases or any menu click; those read Runner.TestCases and
    /// Runner.ElapsedString and would throw on a null Runner.
    /// </summary>
    public TestRunner Runner { get; set; }

    /// <summary>
    /// Pixel width of each status bitmap; kHeight gives its height, so each swatch is 25 by 25.
    /// </summary>
    private const int kWidth = 25;

    private const int kHeight = 25;

    /// <summary>
    /// These stay null until the first TestExplorer is constructed; GetImage returns them as they
    /// are.
    /// </summary>
    private static Image kFailedImage = null;

    private static Image kPassedImage = null;

    private static Image kUnknownImage = null;

    /// <summary>
    /// Read again on every run; if the file is missing, StreamReader throws in OutputHTML after the
    /// grid and summary have already been updated.
    /// </summary>
    private static string kResultTemplateInHTML = @"..\..\testdata\TestResultTemplate.html";

    /// <summary>
    /// Replace swaps every exact occurrence of this text in the template for the test rows; a
    /// template without it gets no rows.
    /// </summary>
    private static string kTagYield = @"<%= yield %>";

    /// <summary>
    /// Placeholder for the pass/fail summary block, replaced in the same way as kTagYield.
    /// </summary>
    private static string kTagSummary = @"<%= summary %>";

    public TestExplorer()
    {
      this.InitializeComponent();
      // The images are static, so each new window replaces the ones all windows share.
      kFailedImage = this.CreateImageWithColor(Color.Red);
      kPassedImage = this.CreateImageWithColor(Color.Green);
      kUnknownImage = this.CreateImageWithColor(Color.AliceBlue);
    }

    /// <summary>
    /// The Graphics object is disposed after filling, but the bitmap itself is returned and stays
    /// in use as a shared status image.
    /// </summary>
    private Image CreateImageWithColor(Color color)
    {
      Bitmap bitmap = new Bitmap(kWidth, kHeight);
      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        graphics.FillRectangle(new SolidBrush(color), 0, 0, kWidth, kHeight);
      }
      return bitmap;
    }

    private Image GetImage(TestCase testCase)
    {
      Image image = null;
      switch (testCase.Result)
      {
      case Result.Unknown:
        image = kUnknownImage;
        break;
      case Result.Passed:
        image = kPassedImage;
        break;
      case Result.Failed:
        image = kFailedImage;
        break;
      // Any result value not handled above is drawn like Unknown.
      default:
        image = kUnknownImage;
        break;
      }

      return image;
    }

    /// <summary>
    /// Values follow the grid's column order: status image, Test Method, Source, Asserts, Elapsed
    /// time. UpdateDataGridRow writes the same cells by index.
    /// </summary>
    private object[] CreateDataGridRow(TestCase tc)
    {
      return new object[] { this.GetImage(tc), tc.Name, tc.Source, tc.Asserts, tc.ElapsedString };
    }

    /// <summary>
    /// Grid row i shows Runner.TestCases[i]. Both lists must keep the same order and length, so
    /// sorting or removing grid rows would break this.
    /// </summary>
    private void UpdateDataGridRow(int index)
    {
      TestCase testCase = this.Runner.TestCases[index];
      DataGridViewRow row = this._dataGrid.Rows[index];
      row.Cells[0].Value = this.GetImage(testCase);
      row.Cells[1].Value = testCase.Name;
      row.Cells[2].Value = testCase.Source;
      row.Cells[3].Value = testCase.Asserts;
      row.Cells[4].Value = testCase.ElapsedString;
    }

    public void AddTestCases()
    {
      // Rows are added in list order and each gets the menu. Calling this twice would append
      // duplicate rows and break the index match.
      for (int i = 0; i < this.Runner.TestCases.Count; ++i)
      {
        TestCase tc = this.Runner.TestCases[i];
        this._dataGrid.Rows.Add(this.CreateDataGridRow(tc));
        this._dataGrid.Rows[i].ContextMenuStrip = this._contextMenuStrip;
      }
    }

    /// <summary>
    /// A click on a column header reports RowIndex -1, which the row check below excludes.
    /// </summary>
    private void _dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Right-clicking an unselected row while at most one row is selected moves the selection to
      // that row, so "Run Selected Tests" acts on the clicked row. A larger multi-selection is
      // kept as it is.
      if (e.Button == MouseButtons.Right && this._dataGrid.SelectedRows.Count <= 1 && e.RowIndex >= 0 && !this._dataGrid.Rows[e.RowIndex].Selected)
      {
        this._dataGrid.ClearSelection();
        this._dataGrid.Rows[e.RowIndex].Selected = true;
      }
    }

    private void runAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.RunTestCases(this.Runner.TestCases);
    }

    private void runFailedToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // FindAll returns a new list. If nothing has failed, the empty list still runs and the
      // summary shows Passed with 0 tests passed.
      this.RunTestCases(this.Runner.TestCases.FindAll(item => item.Result == Result.Failed));
    }

    private void runPassedTestsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.RunTestCases(this.Runner.TestCases.FindAll(item => item.Result == Result.Passed));
    }

    private void runSelectedToolStripMenuItem_Click(object sender, EventArgs e)
  {
      // Tests are run in SelectedRows enumeration order, which need not match grid order.
      List<TestCase> testCases = new List<TestCase>();
      foreach (DataGridViewRow row in this._dataGrid.SelectedRows)
      {
        // The row index maps straight to a test case only while the grid matches TestCases one to
        // one.
        testCases.Add(this.Runner.TestCases[row.Index]);
      }
      this.RunTestCases(testCases);
    }

    private void RunTestCases(List<TestCase> testCases)
    {
      // Results must be set by Run before the grid, summary and report read them.
      this.Runner.Run(testCases);
      this.UpdateOutputView(testCases);
      // StreamWriter replaces any earlier report at this relative path on each run.
      this.OutputHTML(@"..\..\testdata\TestResult.html", testCases);
    }

    private void UpdateOutputView(List<TestCase> testCases)
    {
      // Every row is refreshed, not only the tests just run, because results from earlier runs
      // stay on the other rows.
      for (int i = 0; i < this.Runner.TestCases.Count; ++i)
      {
        this.UpdateDataGridRow(i);
      }

      // Any single failure marks the whole run Failed. An empty list reports Passed with 0 passed.
      Result result = Result.Passed;
      if (testCases.Find(item => item.Result == Result.Failed) != null)
      {
        result = Result.Failed;
      }

      this._richTextBox.Clear();

      // SelectionBackColor applies to text appended after it is set. The four spaces become a
      // green or red swatch, and White is restored so later text is not tinted.
      this._richTextBox.SelectionBackColor = Color.White;
      this._richTextBox.AppendText(
        string.Format("  Last Test Run {0} (Total Run Time {1})\r\n", result.ToString(), this.Runner.ElapsedString));

      this._richTextBox.AppendText("  ");
      this._richTextBox.SelectionBackColor = Color.Green;
      this._richTextBox.AppendText("    ");
      this._richTextBox.SelectionBackColor = Color.White;
      // Example: three tests run, one Failed, one Passed, one left Unknown gives "Last Test Run
      // Failed", then 1 passed and 1 failed. Unknown results are counted on neither line.
      this._richTextBox.AppendText(string.Format("  {0} Test Passed\r\n", testCases.Count(item => item.Result == Result.Passed)));

      if (result == Result.Failed)
      {
        this._richTextBox.AppendText("  ");
        this._richTextBox.SelectionBackColor = Color.Red;
        this._richTextBox.AppendText("    ");
        this._richTextBox.SelectionBackColor = Color.White;
        this._richTextBox.AppendText(string.Format("  {0} Test Failed", testCases.Count(item => item.Result == Result.Failed)));
      }
    }

    private void OutputHTML(string path, List<TestCase> testCases)
    {
      string resultTemplateString = string.Empty;
      // The template path is relative to the working directory, so the report needs it to be two
      // levels below the project folder.
      using (StreamReader streamReader = new StreamReader(kResultTemplateInHTML))
      {
        resultTemplateString = streamReader.ReadToEnd();
      }

      // The cell class is "passed" only for Passed, so an Unknown result appears as failed in the
      // report, while the grid shows it as Unknown.
      StringBuilder testCaseBuilder = new StringBuilder();
      foreach (TestCase tc in testCases)
      {
        testCaseBuilder.AppendFormat(
          "<tr><td class=\"{0}\"></td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td>\n",
          tc.Result == Result.Passed ? "passed" : "failed",
          tc.Name,
          tc.Source,
          tc.Asserts,
          tc.ElapsedString);
      }

      // Same rule as the on-screen summary: one Failed result marks the whole run Failed.
      Result result = Result.Passed;
      if (testCases.Find(item => item.Result == Result.Failed) != null)
      {
        result = Result.Failed;
      }
      
      StringBuilder summaryBuilder = new StringBuilder();
      // Mirrors the rich text summary, with the "passed block" and "failed block" div classes
      // standing in for the coloured swatches.
      summaryBuilder.AppendFormat("Last Test Run {0} (Total Run Time {1})<br/>\n", result, this.Runner.ElapsedString);
      summaryBuilder.AppendFormat("<div class=\"passed block\"> {0} Test Passed</div><br/>\n", testCases.Count(item => item.Result == Result.Passed));
      if (result == Result.Failed)
      {
        summaryBuilder.AppendFormat("<div class=\"failed block\"> {0} Test Failed</div>\n", testCases.Count(item => item.Result == Result.Failed));
      }

      using (StreamWriter streamWriter = new StreamWriter(path))
      {
        // The test rows replace the yield tag before the summary replaces its tag.
        string resultString = resultTemplateString.Replace(kTagYield, testCaseBuilder.ToString());
        resultString = resultString.Replace(kTagSummary, summaryBuilder.ToString());
        streamWriter.Write(resultString);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The context menu strip was created with this container, so disposing components also
      // disposes the menu.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Docks the grid to fill the form above an 80 pixel summary group. The four text columns are
    /// read-only and NotSortable, so header clicks cannot reorder rows away from Runner.TestCases.
    /// The menu items are wired to the run handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._dataGrid = new System.Windows.Forms.DataGridView();
      this._summaryGroup = new System.Windows.Forms.GroupBox();
      this._richTextBox = new System.Windows.Forms.RichTextBox();
      this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.runSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.runAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.runFailedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.runPassedTestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.Column1 = new System.Windows.Forms.DataGridViewImageColumn();
      this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
      this._summaryGroup.SuspendLayout();
      this._contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // _dataGrid
      // 
      this._dataGrid.AllowUserToAddRows = false;
      this._dataGrid.AllowUserToDeleteRows = false;
      this._dataGrid.AllowUserToResizeColumns = false;
      this._dataGrid.AllowUserToResizeRows = false;
      this._dataGrid.BackgroundColor = System.Drawing.Color.White;
      this._dataGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
      this._dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this._dataGrid.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2, this.Column3, this.Column4, this.Column5 });
      this._dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dataGrid.GridColor = System.Drawing.SystemColors.GradientActiveCaption;
      this._dataGrid.Location = new System.Drawing.Point(0, 0);
      this._dataGrid.Name = "_dataGrid";
      this._dataGrid.RowHeadersVisible = false;
      this._dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this._dataGrid.Size = new System.Drawing.Size(652, 358);
      this._dataGrid.TabIndex = 0;
      this._dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGrid_CellMouseDown);
      // 
      // _summaryGroup
      // 
      this._summaryGroup.Controls.Add(this._richTextBox);
      this._summaryGroup.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._summaryGroup.Location = new System.Drawing.Point(0, 358);
      this._summaryGroup.Name = "_summaryGroup";
      this._summaryGroup.Size = new System.Drawing.Size(652, 80);
      this._summaryGroup.TabIndex = 1;
      this._summaryGroup.TabStop = false;
      this._summaryGroup.Text = "Summary";
      // 
      // _richTextBox
      // 
      this._richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._richTextBox.Location = new System.Drawing.Point(3, 16);
      this._richTextBox.Name = "_richTextBox";
      this._richTextBox.Size = new System.Drawing.Size(646, 61);
      this._richTextBox.TabIndex = 0;
      this._richTextBox.Text = "";
      // 
      // _contextMenuStrip
      // 
      this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runSelectedToolStripMenuItem,
            this.runAllToolStripMenuItem,
            this.runFailedToolStripMenuItem,
            this.runPassedTestsToolStripMenuItem});
      this._contextMenuStrip.Name = "_contextMenuStrip";
      this._contextMenuStrip.Size = new System.Drawing.Size(173, 92);
      // 
      // runSelectedToolStripMenuItem
      // 
      this.runSelectedToolStripMenuItem.Name = "runSelectedToolStripMenuItem";
      this.runSelectedToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.runSelectedToolStripMenuItem.Text = "Run Selected Tests";
      this.runSelectedToolStripMenuItem.Click += new System.EventHandler(this.runSelectedToolStripMenuItem_Click);
      // 
      // runAllToolStripMenuItem
      // 
      this.runAllToolStripMenuItem.Name = "runAllToolStripMenuItem";
      this.runAllToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.runAllToolStripMenuItem.Text = "Run All";
      this.runAllToolStripMenuItem.Click += new System.EventHandler(this.runAllToolStripMenuItem_Click);
      // 
      // runFailedToolStripMenuItem
      // 
      this.runFailedToolStripMenuItem.Name = "runFailedToolStripMenuItem";
      this.runFailedToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.runFailedToolStripMenuItem.Text = "Run Failed Tests";
      this.runFailedToolStripMenuItem.Click += new System.EventHandler(this.runFailedToolStripMenuItem_Click);
      // 
      // runPassedTestsToolStripMenuItem
      // 
      this.runPassedTestsToolStripMenuItem.Name = "runPassedTestsToolStripMenuItem";
      this.runPassedTestsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
      this.runPassedTestsToolStripMenuItem.Text = "Run Passed Tests";
      this.runPassedTestsToolStripMenuItem.Click += new System.EventHandler(this.runPassedTestsToolStripMenuItem_Click);
      // 
      // Column1
      // 
      this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Column1.HeaderText = "";
      this.Column1.Name = "Column1";
      this.Column1.Width = 5;
      // 
      // Column2
      // 
      this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
      this.Column2.HeaderText = "Test Method";
      this.Column2.Name = "Column2";
      this.Column2.ReadOnly = true;
      this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.Column2.Width = 92;
      // 
      // Column3
      // 
      this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Column3.HeaderText = "Source";
      this.Column3.Name = "Column3";
      this.Column3.ReadOnly = true;
      this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Column4
      // 
      this.Column4.HeaderText = "Asserts";
      this.Column4.Name = "Column4";
      this.Column4.ReadOnly = true;
      this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Column5
      // 
      this.Column5.HeaderText = "Elapsed time";
      this.Column5.Name = "Column5";
      this.Column5.ReadOnly = true;
      this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // TestExplorer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(652, 438);
      this.Controls.Add(this._dataGrid);
      this.Controls.Add(this._summaryGroup);
      this.Name = "TestExplorer";
      this.Text = "TestExplorer";
      ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
      this._summaryGroup.ResumeLayout(false);
      this._contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private IContainer components;

    private DataGridView _dataGrid;

    private GroupBox _summaryGroup;

    private ContextMenuStrip _contextMenuStrip;

    private ToolStripMenuItem runAllToolStripMenuItem;

    private ToolStripMenuItem runFailedToolStripMenuItem;

    private ToolStripMenuItem runPassedTestsToolStripMenuItem;

    private ToolStripMenuItem runSelectedToolStripMenuItem;

    private RichTextBox _richTextBox;

    /// <summary>
    /// Holds the status bitmap from GetImage; the remaining columns hold the text cells in
    /// CreateDataGridRow order.
    /// </summary>
    private DataGridViewImageColumn Column1;

    private DataGridViewTextBoxColumn Column2;

    private DataGridViewTextBoxColumn Column3;

    private DataGridViewTextBoxColumn Column4;

    private DataGridViewTextBoxColumn Column5;
  }
}
