/*
 * Lets the user pick a spreadsheet or CSV file, list UDA names and an object type, then writes
 * each row's values into the model objects that the row's condition cells match. The constructor's
 * selection of the first type creates paraDialogData. ConditionsButtonHandler hands it by ref to
 * ConditionDialog, and FillUDAs reads it back as the condition list. On Apply, FillUDAs has
 * ReadFile load the rows and walks every model object, keeping those of the chosen type. It tests
 * each row through IsMatching and IsNumberMatching, sets the UDAs and commits once at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using cs_net_lib;
using Tekla.Structures.Model;

namespace CS_Fill_UDA_From_Excel
{
    /// <summary>
    /// The main window: the file, its sheet, the CSV separator, the UDA names, the object type and
    /// its conditions. Apply gives each model object of that type the UDA values of every row that
    /// it matches.
    /// </summary>
    public class MainDialog : Form
    {
        #region Private Members Variables

        /// <summary>
        /// Translates the form and the texts built in code; it is also handed to ReadFile and
        /// ConditionDialog.
        /// </summary>
        private CSLocalization localization;
        /// <summary>
        /// One model connection for the window's lifetime; FillUDAs enumerates its objects and
        /// commits through it.
        /// </summary>
        private Model model;
        /// <summary>
        /// Created once and only passed on to each ConditionDialog.
        /// </summary>
        private ParserInp parserInp;
        /// <summary>
        /// Shared condition state: ObjectTypeComboBoxHandler replaces it, ConditionDialog gets it
        /// by ref, and FillUDAs reads its parameter list and column number.
        /// </summary>
        internal ParaDialogData paraDialogData;
        private Label fileLabel;
        private TextBox fileTextBox;
        private Button browseButton;
        private Label sheetLabel;
        private ComboBox sheetComboBox;
        private Label separatorLabel;
        private TextBox separatorTextBox;
        private Label udaNamesLabel;
        private TextBox udaNamesTextBox;
        private Label objectTypeLabel;
        private ComboBox objectTypeComboBox;
        private Button conditionsButton;
        private Button applyButton;

        #endregion

        public MainDialog()
        {
            InitializeComponent();
            localization = new CSLocalization();
            localization.Localize(this);
            // ReadFile is given the window and translator here, before any handler can call it.
            ReadFile.Init(this, localization);
            model = new Model();
            parserInp = new ParserInp();
            // The entry order is the object-type index used by IsOfChosenType and by
            // Constants.paramStrings: 0 part, 1 bolt group, 2 reference object, 3 assembly. The
            // entries must exist before index 0 is selected below.
            objectTypeComboBox.Items.AddRange(new object[]
            {
                localization.GetText("Part"), localization.GetText("Bolt group"),
                localization.GetText("Reference object"), localization.GetText("Assembly")
            });
            // Choosing the type starts its conditions.
            objectTypeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The owner is Tekla's main window; Program shows the window with it.
        /// </summary>
        public MainDialog(IWin32Window owner)
            : this()
        {
        }

        #region Component Designer

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.fileLabel = new System.Windows.Forms.Label();
            this.fileTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.sheetLabel = new System.Windows.Forms.Label();
            this.sheetComboBox = new System.Windows.Forms.ComboBox();
            this.separatorLabel = new System.Windows.Forms.Label();
            this.separatorTextBox = new System.Windows.Forms.TextBox();
            this.udaNamesLabel = new System.Windows.Forms.Label();
            this.udaNamesTextBox = new System.Windows.Forms.TextBox();
            this.objectTypeLabel = new System.Windows.Forms.Label();
            this.objectTypeComboBox = new System.Windows.Forms.ComboBox();
            this.conditionsButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new System.Drawing.Point(12, 15);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.TabIndex = 0;
            this.fileLabel.Text = "UDA file";
            // 
            // fileTextBox
            // 
            this.fileTextBox.Location = new System.Drawing.Point(100, 12);
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Size = new System.Drawing.Size(250, 20);
            this.fileTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(356, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(28, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.BrowseButtonHandler);
            // 
            // sheetLabel
            // 
            this.sheetLabel.AutoSize = true;
            this.sheetLabel.Location = new System.Drawing.Point(12, 41);
            this.sheetLabel.Name = "sheetLabel";
            this.sheetLabel.TabIndex = 3;
            this.sheetLabel.Text = "Sheet";
            // 
            // sheetComboBox
            // 
            this.sheetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sheetComboBox.Location = new System.Drawing.Point(100, 38);
            this.sheetComboBox.Name = "sheetComboBox";
            this.sheetComboBox.Size = new System.Drawing.Size(284, 21);
            this.sheetComboBox.TabIndex = 4;
            // 
            // separatorLabel
            // 
            this.separatorLabel.AutoSize = true;
            this.separatorLabel.Location = new System.Drawing.Point(12, 68);
            this.separatorLabel.Name = "separatorLabel";
            this.separatorLabel.TabIndex = 5;
            this.separatorLabel.Text = "CSV separator";
            // 
            // separatorTextBox
            // 
            this.separatorTextBox.Location = new System.Drawing.Point(100, 65);
            this.separatorTextBox.Name = "separatorTextBox";
            this.separatorTextBox.Size = new System.Drawing.Size(40, 20);
            this.separatorTextBox.TabIndex = 6;
            this.separatorTextBox.Text = ";";
            // 
            // udaNamesLabel
            // 
            this.udaNamesLabel.AutoSize = true;
            this.udaNamesLabel.Location = new System.Drawing.Point(12, 94);
            this.udaNamesLabel.Name = "udaNamesLabel";
            this.udaNamesLabel.TabIndex = 7;
            this.udaNamesLabel.Text = "UDA names, one a line, filled from the columns A, B, ...";
            // 
            // udaNamesTextBox
            // 
            this.udaNamesTextBox.AcceptsReturn = true;
            this.udaNamesTextBox.Location = new System.Drawing.Point(15, 110);
            this.udaNamesTextBox.Multiline = true;
            this.udaNamesTextBox.Name = "udaNamesTextBox";
            this.udaNamesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.udaNamesTextBox.Size = new System.Drawing.Size(369, 100);
            this.udaNamesTextBox.TabIndex = 8;
            // 
            // objectTypeLabel
            // 
            this.objectTypeLabel.AutoSize = true;
            this.objectTypeLabel.Location = new System.Drawing.Point(12, 222);
            this.objectTypeLabel.Name = "objectTypeLabel";
            this.objectTypeLabel.TabIndex = 9;
            this.objectTypeLabel.Text = "Object type";
            // 
            // objectTypeComboBox
            // 
            this.objectTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.objectTypeComboBox.Location = new System.Drawing.Point(100, 219);
            this.objectTypeComboBox.Name = "objectTypeComboBox";
            this.objectTypeComboBox.Size = new System.Drawing.Size(284, 21);
            this.objectTypeComboBox.TabIndex = 10;
            this.objectTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ObjectTypeComboBoxHandler);
            // 
            // conditionsButton
            // 
            this.conditionsButton.Location = new System.Drawing.Point(12, 250);
            this.conditionsButton.Name = "conditionsButton";
            this.conditionsButton.Size = new System.Drawing.Size(90, 23);
            this.conditionsButton.TabIndex = 11;
            this.conditionsButton.Text = "Conditions";
            this.conditionsButton.UseVisualStyleBackColor = true;
            this.conditionsButton.Click += new System.EventHandler(this.ConditionsButtonHandler);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(309, 250);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 12;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.ApplyButtonHandler);
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 285);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.conditionsButton);
            this.Controls.Add(this.objectTypeComboBox);
            this.Controls.Add(this.objectTypeLabel);
            this.Controls.Add(this.udaNamesTextBox);
            this.Controls.Add(this.udaNamesLabel);
            this.Controls.Add(this.separatorTextBox);
            this.Controls.Add(this.separatorLabel);
            this.Controls.Add(this.sheetComboBox);
            this.Controls.Add(this.sheetLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileTextBox);
            this.Controls.Add(this.fileLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainDialog";
            this.Text = "Fill UDA from Excel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Methods

        private void BrowseButtonHandler(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // Excel files come first, so that filter is the default.
                openFileDialog.Filter = localization.GetText("Excel files") + " (*.xlsx;*.xlsm;*.xls)|*.xlsx;*.xlsm;*.xls|"
                    + localization.GetText("CSV files") + " (*.csv)|*.csv";
                // Cancelling leaves the path and the sheet list unchanged.
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                fileTextBox.Text = openFileDialog.FileName;
            }
            // The sheet list is rebuilt from the chosen file and its first sheet preselected; with
            // no names the combo stays empty, its SelectedIndex is -1, and FillUDAs would then
            // pass sheet 0.
            sheetComboBox.Items.Clear();
            sheetComboBox.Items.AddRange(ReadFile.ReadSheetsNames(fileTextBox.Text).ToArray());
            if (sheetComboBox.Items.Count > 0)
            {
                sheetComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs on every type change, including the constructor's first selection, so earlier
        /// conditions are dropped and a new set is built for the current count of UDA lines.
        /// </summary>
        private void ObjectTypeComboBoxHandler(object sender, EventArgs e)
        {
            // Only parts have default conditions.
            paraDialogData = new ParaDialogData(udaNamesTextBox.Lines.Length, objectTypeComboBox.SelectedIndex == 0);
        }

        private void ConditionsButtonHandler(object sender, EventArgs e)
        {
            // While the flag is set, a further click opens no second window; it is set before the
            // dialog is created.
            if (paraDialogData.isShown)
            {
                return;
            }
            paraDialogData.isShown = true;
            // The first parameter column number is refreshed to the count of UDA lines at this
            // moment, e.g. three lines give 3, as the text may have changed since the type was
            // chosen.
            paraDialogData._firstParameterColumnNo = udaNamesTextBox.Lines.Length;
            string[] paramStringsTranslated = Array.ConvertAll(Constants.paramStrings[objectTypeComboBox.SelectedIndex], localization.GetText);
            ConditionDialog conditionDialog = new ConditionDialog(localization, paramStringsTranslated, ref paraDialogData, objectTypeComboBox.SelectedIndex, parserInp);
            // FillRows runs before Show so the window opens with the existing conditions; Show is
            // modeless, so this handler returns at once.
            conditionDialog.FillRows();
            conditionDialog.Show(this);
        }

        private void ApplyButtonHandler(object sender, EventArgs e)
        {
            int filledCount;
            // On a failed read no message is shown here.
            if (FillUDAs(out filledCount))
            {
                MessageBox.Show(localization.GetText("Number of filled objects:") + " " + filledCount, Text);
            }
        }

        /// <summary>
        /// Reads the file's rows and fills the UDAs of the matching model objects of the chosen
        /// type, then commits the model. Returns false when the file could not be read; ReadFile
        /// has told the user why.
        /// </summary>
        internal bool FillUDAs(out int filledCount)
        {
            filledCount = 0;
            // Each line is one UDA name, and line i receives value i of a row.
            string[] udaNames = udaNamesTextBox.Lines;
            List<ParameterData> conditions = paraDialogData._listOfParameterData;
            // Set again here so the column split follows the current text even if the conditions
            // window was never opened.
            paraDialogData._firstParameterColumnNo = udaNames.Length;
            ArrayList rows = new ArrayList();
            string path = fileTextBox.Text;
            // A path containing ".csv" anywhere goes to the CSV reader with the separator text;
            // any other goes to the Excel reader, whose sheet number is the combo index plus one,
            // e.g. the first listed sheet is 1. Both receive the UDA and condition counts.
            bool isRead = path.Contains(".csv")
                ? ReadFile.ReadCSVFile(path, ref rows, udaNames.Length, conditions.Count, separatorTextBox.Text)
                : ReadFile.ReadExcelFile(path, sheetComboBox.SelectedIndex + 1, ref rows, udaNames.Length, conditions.Count);
            if (!isRead)
            {
                return false;
            }
            // Every object in the model is scanned; the type filter and the conditions decide
            // which are written.
            ModelObjectEnumerator modelObjects = model.GetModelObjectSelector().GetAllObjects();
            while (modelObjects.MoveNext())
            {
                ModelObject modelObject = modelObjects.Current;
                if (!IsOfChosenType(modelObject))
                {
                    continue;
                }
                // An object is counted once however many rows match it.
                bool isFilled = false;
                // Rows are applied in file order, so a later matching row overwrites an earlier one.
                foreach (UDARow row in rows)
                {
                    if (!IsMatching(modelObject, row, conditions))
                    {
                        continue;
                    }
                    for (int i = 0; i < udaNames.Length; i++)
                    {
                        // An empty name or an empty cell leaves that UDA as it is.
                        if (udaNames[i] != "" && row.UDANames[i] != "")
                        {
                            modelObject.SetUserProperty(udaNames[i], row.UDANames[i]);
                        }
                    }
                    isFilled = true;
                }
                if (isFilled)
                {
                    filledCount++;
                }
            }
            // One commit after all objects, run even when nothing was filled.
            model.CommitChanges();
            return true;
        }

        private bool IsOfChosenType(ModelObject modelObject)
        {
            // The index follows the combo order; any other index, including -1, is treated as
            // assembly.
            switch (objectTypeComboBox.SelectedIndex)
            {
                case 0:
                    return modelObject is Part;
                case 1:
                    return modelObject is BoltGroup;
                case 2:
                    return modelObject is ReferenceModelObject;
                default:
                    return modelObject is Assembly;
            }
        }

        /// <summary>
        /// Condition i reads the row's parameter value i. A condition on the start entry, or with
        /// an empty cell, holds. A property that the object holds as a number is compared by the
        /// sign; else its text must equal the cell.
        /// </summary>
        private static bool IsMatching(ModelObject modelObject, UDARow row, List<ParameterData> conditions)
        {
            for (int i = 0; i < conditions.Count; i++)
            {
                ParameterData condition = conditions[i];
                string cell = row.parameterValues[i];
                // selectedItem 0 is the combo's start entry, no parameter.
                if (condition.selectedItem == 0 || cell == "")
                {
                    continue;
                }
                // A template name, when set, replaces the enum name; e.g. paramTypePart.LENGTH
                // reads the report property "LENGTH".
                string propertyName = string.IsNullOrEmpty(condition.templateName)
                    ? condition.parameter.ToString()
                    : condition.templateName;
                double number = 0;
                // The number read is tried first; only if it fails is the property read as text,
                // where the sign is not used.
                if (modelObject.GetReportProperty(propertyName, ref number))
                {
                    if (!IsNumberMatching(number, condition.signType, cell))
                    {
                        return false;
                    }
                    continue;
                }
                string text = string.Empty;
                // If this read fails too, the text stays empty, so any non-empty cell fails the
                // condition.
                modelObject.GetReportProperty(propertyName, ref text);
                // Text is compared exactly, case included.
                if (text != cell)
                {
                    return false;
                }
            }
            // Every condition held, or there were none.
            return true;
        }

        /// <summary>
        /// A cell that is no number doesn't match.
        /// </summary>
        private static bool IsNumberMatching(double number, Constants.signType sign, string cell)
        {
            double limit;
            try
            {
                // E.g. sign GT, cell "4000" and object value 5000 give 5000 > 4000, a match.
                limit = ReadFile.GetDoubleFromString(cell);
            }
            catch (Exception)
            {
                return false;
            }
            // EQ and any unlisted value fall to exact equality of the two doubles.
            switch (sign)
            {
                case Constants.signType.GT:
                    return number > limit;
                case Constants.signType.LT:
                    return number < limit;
                case Constants.signType.GE:
                    return number >= limit;
                case Constants.signType.LE:
                    return number <= limit;
                default:
                    return number == limit;
            }
        }

        #endregion
    }
}
