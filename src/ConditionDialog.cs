/*
 * A fixed-size Windows Forms dialog that edits condition rows, each pairing a spreadsheet column
 * letter with a model parameter or named template and a comparison sign. The constructor copies
 * template names from the shared ParaDialogData, and FillRows then reads template types and
 * rebuilds rows from the saved parameter data. Every parameter combo lists a start entry, the
 * translated parameters, one label per template and an end entry; choosing the end entry creates a
 * template, and the remove-template button deletes templates. Both edits must keep templateNames,
 * templateStrings and templateTypes in the same order. OK writes the rows and template names back
 * to paraDialogData; any close clears its isShown flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cs_net_lib;

namespace CS_Fill_UDA_From_Excel
{
    public class ConditionDialog : Form
    {
        #region Private Members Variables

        /// <summary>
        /// One entry per visible row, in panel order. A row's position in this list sets its
        /// spreadsheet column in FillNameColumnWithData.
        /// </summary>
        private List<ConditionRow> conditionRows;
        private CSLocalization csLocalization = null;
        /// <summary>
        /// The fixed parameter names. They sit at combo indexes 1 to Length, after the start entry
        /// at index 0.
        /// </summary>
        private string[] paramStringsTranslated;
        private int objectType;
        private ParaDialogData paraDialogData;
        /// <summary>
        /// Display labels of the form "Template (name)", in templateNames order. They follow the
        /// fixed parameters in every parameter combo.
        /// </summary>
        private string[] templateStrings;
        /// <summary>
        /// A separate copy of paraDialogData.additionalParameterNames, so template edits reach
        /// paraDialogData only through SaveData.
        /// </summary>
        private List<string> templateNames;
        private Bitmap addImage;
        private Bitmap removeImage;
        /// <summary>
        /// The data type of each template, in templateNames order. It is filled by FillRows, and
        /// UpdateSignComboBox looks it up by template position. A default value limits that
        /// template's row to the first sign.
        /// </summary>
        private List<ContentAttributesReader.TargetTypes> templateTypes;
        private ParserInp parserInp;
        private Label nameLabel;
        private Label paramLabel;
        private Label signLabel;
        private FlowLayoutPanel verticalScrollPanel;
        private Button addConditionButton;
        private Button cancelButton;
        private Button okButton;
        private Button removeTemplateButton;

        #endregion

        /// <summary>
        /// paraDialogData is shared with the caller. objectType selects between part (0), bolt
        /// group (1), reference object (2) and assembly (3) parameter enums. Rows are not created
        /// here; FillRows must be called to load the saved conditions.
        /// </summary>
        public ConditionDialog(CSLocalization csLocalization, string[] paramStringsTranslated, ref ParaDialogData paraDialogData, int objectType, ParserInp parserInp)
        {
            InitializeComponent();
            this.csLocalization = csLocalization;
            // Called after InitializeComponent so the controls handed to Localize already exist.
            this.csLocalization.Localize(this);
            this.paramStringsTranslated = paramStringsTranslated;
            conditionRows = new List<ConditionRow>();
            this.objectType = objectType;
            this.paraDialogData = paraDialogData;
            this.parserInp = parserInp;
            templateStrings = new string[paraDialogData.additionalParameterNames.Count];
            templateNames = new List<string>();
            templateTypes = new List<ContentAttributesReader.TargetTypes>();
            // Both 10x10 bitmaps are shared by every row's add or remove button and are released
            // in Dispose.
            addImage = new Bitmap(Properties.Resources.aoi, new Size(10, 10));
            addConditionButton.Image = addImage;
            removeImage = new Bitmap(Properties.Resources.aoj, new Size(10, 10));
            templateNames.AddRange(this.paraDialogData.additionalParameterNames);
            FillTemplateStrings();
        }

        /// <summary>
        /// InitializeComponent is not called here, so this form has no controls and no data.
        /// </summary>
        public ConditionDialog()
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
            if (disposing)
            {
                addImage?.Dispose();
                removeImage?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer places the first "+" button alone inside the scroll panel. Equal minimum
        /// and maximum sizes stop the dialog from being resized.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionDialog));
            this.nameLabel = new System.Windows.Forms.Label();
            this.paramLabel = new System.Windows.Forms.Label();
            this.signLabel = new System.Windows.Forms.Label();
            this.verticalScrollPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.addConditionButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.removeTemplateButton = new System.Windows.Forms.Button();
            this.verticalScrollPanel.SuspendLayout();
            this.SuspendLayout();

            // nameLabel
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(36, 11);
            this.nameLabel.Name = "NameLabel";
            this.nameLabel.Size = new System.Drawing.Size(64, 13);
            this.nameLabel.TabIndex = 11;
            this.nameLabel.Text = "Excel name";
            // 
            // paramLabel
            // 
            this.paramLabel.AutoSize = true;
            this.paramLabel.Location = new System.Drawing.Point(125, 11);
            this.paramLabel.Name = "paramLabel";
            this.paramLabel.Size = new System.Drawing.Size(77, 13);
            this.paramLabel.TabIndex = 12;
            this.paramLabel.Text = "Tekla model parameter";
            // 
            // signLabel
            // 
            this.signLabel.AutoSize = true;
            this.signLabel.Location = new System.Drawing.Point(347, 11);
            this.signLabel.Name = "signLabel";
            this.signLabel.Size = new System.Drawing.Size(50, 13);
            this.signLabel.TabIndex = 13;
            this.signLabel.Text = "sign";
            // 
            // verticalScrollPanel
            // 
            this.verticalScrollPanel.AutoScroll = true;
            this.verticalScrollPanel.BackColor = System.Drawing.SystemColors.Control;
            this.verticalScrollPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.verticalScrollPanel.Controls.Add(this.addConditionButton);
            this.verticalScrollPanel.Location = new System.Drawing.Point(5, 27);
            this.verticalScrollPanel.Name = "verticalScrollPanel";
            this.verticalScrollPanel.Size = new System.Drawing.Size(442, 354);
            this.verticalScrollPanel.TabIndex = 10;
            this.verticalScrollPanel.Paint += new PaintEventHandler(this.FormOnPaint);
            // 
            // addConditionButton
            // 
            this.addConditionButton.Location = new System.Drawing.Point(3, 3);
            this.addConditionButton.Name = "addConditionButton";
            this.addConditionButton.Size = new System.Drawing.Size(25, 21);
            this.addConditionButton.TabIndex = 4;
            this.addConditionButton.Tag = "addConditionButton";
            this.addConditionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.addConditionButton.UseVisualStyleBackColor = true;
            this.addConditionButton.Click += new System.EventHandler(this.ConditionButtonHandler);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.Location = new System.Drawing.Point(372, 387);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 15;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonHandler);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(291, 387);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 14;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButtonHandler);
            // 
            // removeTemplateButton
            // 
            this.removeTemplateButton.Location = new System.Drawing.Point(5, 387);
            this.removeTemplateButton.Name = "addTemplateButton";
            this.removeTemplateButton.Size = new System.Drawing.Size(160, 23);
            this.removeTemplateButton.TabIndex = 16;
            this.removeTemplateButton.Text = "Add templateEnd";
            this.removeTemplateButton.UseVisualStyleBackColor = true;
            this.removeTemplateButton.Click += new System.EventHandler(this.RemoveTemplateButtonHandler);
            // 
            // ConditionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(451, 416);
            this.Controls.Add(this.removeTemplateButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.signLabel);
            this.Controls.Add(this.paramLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.verticalScrollPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(467, 455);
            this.MinimumSize = new System.Drawing.Size(467, 455);
            this.Name = "Conditions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Excel column for UDA";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormClosedHandle);
            this.Load += new System.EventHandler(this.FormOnLoad);
            this.verticalScrollPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Methods

        /// <summary>
        /// An objectType outside 0 to 3 keeps the designer text of the parameter header.
        /// </summary>
        private void FormOnLoad(object sender, EventArgs e)
        {
            switch (objectType)
            {
                case 0:
                    paramLabel.Text = csLocalization.GetText("Tekla part parameter");
                    break;
                case 1:
                    paramLabel.Text = csLocalization.GetText("Tekla bolt parameter");
                    break;
                case 2:
                    paramLabel.Text = csLocalization.GetText("Tekla reference object parameter");
                    break;
                case 3:
                    paramLabel.Text = csLocalization.GetText("Tekla assembly parameter");
                    break;
            }
            UpdateRemoveTemplateButton();
        }

        /// <summary>
        /// Rebuilds the labels from scratch. For example, names ["A", "B"] become "Template (A)"
        /// and "Template (B)", with "Template" localized.
        /// </summary>
        private void FillTemplateStrings()
        {
            templateStrings = new string[templateNames.Count];
            for (int i = 0; i < templateNames.Count; i++)
            {
                templateStrings[i] = csLocalization.GetText("Template") + " (" + templateNames[i] + ")";
            }
        }

        /// <summary>
        /// The Tag decides what a click means, because the same button changes from "+" into its
        /// row's remove button. Disposing the row's four controls also takes them out of the panel.
        /// The break is required because conditionRows changed inside the foreach.
        /// </summary>
        private void ConditionButtonHandler(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button.Tag.Equals("addConditionButton"))
            {
                AddConditionRow(button);
            }
            else
            {
                foreach (ConditionRow row in conditionRows)
                {
                    if (!button.Equals(row.RemoveButton))
                    {
                        continue;
                    }
                    row.RemoveButton.Dispose();
                    row.ParameterComboBox.Dispose();
                    row.SignComboBox.Dispose();
                    row.ColumnTextBox.Dispose();
                    conditionRows.Remove(row);
                    // Later rows shift up one column, so every column letter is recomputed.
                    FillNameColumnWithData();
                    break;
                }
            }
            // Draws the hint when the last row is gone, or clears it otherwise.
            DrawEmptyMessage();
        }

        /// <summary>
        /// The clicked "+" is reused as the new row's remove button. The text box, both combos and
        /// a fresh "+" are added after it, so the flow panel shows each row in control order.
        /// </summary>
        private ConditionRow AddConditionRow(Button button)
        {
            ConditionRow row = new ConditionRow();
            button.Tag = "removeConditionButton";
            button.Image = removeImage;
            row.RemoveButton = button;

            TextBox columnTextBox = new TextBox();
            columnTextBox.Size = new Size(83, 21);
            columnTextBox.Name = "columnTextBox";
            columnTextBox.ReadOnly = true;
            verticalScrollPanel.Controls.Add(columnTextBox);
            row.ColumnTextBox = columnTextBox;

            ComboBox comboBox = new ComboBox();
            comboBox.Size = new Size(216, 21);
            comboBox.Name = "parameterComboBox";
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Items.Add(csLocalization.GetText(Constants.paramStartString));
            comboBox.Items.AddRange(paramStringsTranslated);
            comboBox.Items.AddRange(templateStrings);
            comboBox.Items.Add(csLocalization.GetText(Constants.paramEndString));
            verticalScrollPanel.Controls.Add(comboBox);
            row.ParameterComboBox = comboBox;
            // The selection is set before the handler is attached, so the initial 0 opens no
            // template dialog and causes no sign refill.
            comboBox.SelectedIndex = 0;
            comboBox.SelectedIndexChanged += new EventHandler(ParameterComboBoxHandler);

            comboBox = new ComboBox();
            comboBox.Size = new Size(73, 21);
            comboBox.Name = "signComboBox";
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // A new row starts with every sign string. The list is narrowed only when the
            // parameter selection changes.
            comboBox.Items.AddRange(Constants.signStrings);
            verticalScrollPanel.Controls.Add(comboBox);
            row.SignComboBox = comboBox;
            comboBox.SelectedIndex = 0;

            button = new Button();
            button.Size = new Size(25, 21);
            button.Name = "addConditionButton";
            button.BackColor = SystemColors.Control;
            button.Tag = "addConditionButton";
            button.Image = addImage;
            verticalScrollPanel.Controls.Add(button);
            button.Click += new EventHandler(ConditionButtonHandler);

            // The row is registered before renumbering so that it receives its own column letter.
            conditionRows.Add(row);
            FillNameColumnWithData();
            return row;
        }

        /// <summary>
        /// Returns the first button tagged as an add button, or null if the panel holds none.
        /// </summary>
        private Button FindAddButton()
        {
            Button addButton = null;
            foreach (Control control in verticalScrollPanel.Controls)
            {
                if (control is Button && control.Tag.Equals("addConditionButton"))
                {
                    addButton = control as Button;
                    break;
                }
            }
            return addButton;
        }

        /// <summary>
        /// Template types must be known before rows are built, because a row's signs may depend on
        /// them. Setting SelectedIndex raises ParameterComboBoxHandler, which replaces the sign
        /// list to match the parameter. The saved sign index is applied after that replacement.
        /// </summary>
        public void FillRows()
        {
            ContentAttributesReader contentAttributesReader = new ContentAttributesReader();
            foreach (string templateName in templateNames)
            {
                templateTypes.Add(contentAttributesReader.GetTargetType(templateName));
            }
            foreach (ParameterData parameterData in paraDialogData._listOfParameterData)
            {
                ConditionRow row = AddConditionRow(FindAddButton());
                row.ParameterComboBox.SelectedIndex = parameterData.selectedItem;
                row.SignComboBox.SelectedIndex = (int)parameterData.signType;
                DrawEmptyMessage();
                UpdateDropDownWidths();
            }
        }

        /// <summary>
        /// Matches the control by reference against all four controls of each row. Returns null
        /// when the control belongs to no row.
        /// </summary>
        private ConditionRow FindRow(Control control)
        {
            ConditionRow result = null;
            foreach (ConditionRow row in conditionRows)
            {
                if (row.ColumnTextBox.Equals(control) || row.SignComboBox.Equals(control) ||
                    row.ParameterComboBox.Equals(control) || row.RemoveButton.Equals(control))
                {
                    result = row;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Clearing the items drops the current sign, so callers that need it must restore it. The
        /// combo index is cast straight to the parameter enum, which ties each enum value to its
        /// position in the combo.
        /// </summary>
        private void UpdateSignComboBox(ConditionRow row)
        {
            if (row == null)
            {
                return;
            }
            bool onlyEqualSign = false;
            row.SignComboBox.Items.Clear();
            switch (objectType)
            {
                case 0:
                    onlyEqualSign = IsTextPartParameter((Constants.paramTypePart)row.ParameterComboBox.SelectedIndex);
                    break;
                case 1:
                    onlyEqualSign = IsTextBoltGroupParameter((Constants.paramTypeBoltGroup)row.ParameterComboBox.SelectedIndex);
                    break;
                case 2:
                    onlyEqualSign = false;
                    break;
                case 3:
                    onlyEqualSign = IsTextAssemblyParameter((Constants.paramTypeAssembly)row.ParameterComboBox.SelectedIndex);
                    break;
            }
            if (onlyEqualSign)
            {
                FillSignComboBox(row.SignComboBox, true);
                return;
            }
            // Templates occupy indexes Length+1 to Count-2. For example, with 10 parameters and 2
            // templates, index 12 passes this test (greater than 10, less than 13) and reads
            // templateTypes[12 - 11], which is templateTypes[1].
            if (row.ParameterComboBox.SelectedIndex > paramStringsTranslated.Length &&
                row.ParameterComboBox.SelectedIndex < row.ParameterComboBox.Items.Count - 1)
            {
                ContentAttributesReader.TargetTypes templateType = templateTypes[row.ParameterComboBox.SelectedIndex - (paramStringsTranslated.Length + 1)];
                FillSignComboBox(row.SignComboBox, templateType == default(ContentAttributesReader.TargetTypes));
                return;
            }
            FillSignComboBox(row.SignComboBox, false);
        }

        /// <summary>
        /// One sign or the first five, and the first entry is always selected.
        /// </summary>
        private void FillSignComboBox(ComboBox comboBox, bool onlyEqualSign)
        {
            if (onlyEqualSign)
            {
                comboBox.Items.AddRange(new object[] { Constants.signStrings[0] });
            }
            else
            {
                comboBox.Items.AddRange(new object[]
                {
                    Constants.signStrings[0], Constants.signStrings[1], Constants.signStrings[2],
                    Constants.signStrings[3], Constants.signStrings[4]
                });
            }
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// These part parameters get only the first sign.
        /// </summary>
        private bool IsTextPartParameter(Constants.paramTypePart parameter)
        {
            return parameter == Constants.paramTypePart.MATERIAL ||
                   parameter == Constants.paramTypePart.FINISH ||
                   parameter == Constants.paramTypePart.NAME ||
                   parameter == Constants.paramTypePart.PROFILE ||
                   parameter == Constants.paramTypePart.CAST_UNIT_POS ||
                   parameter == Constants.paramTypePart.ASSEMBLY_POS ||
                   parameter == Constants.paramTypePart.PART_POS ||
                   parameter == Constants.paramTypePart.CAST_UNIT_TYPE;
        }

        /// <summary>
        /// These bolt group parameters get only the first sign.
        /// </summary>
        private bool IsTextBoltGroupParameter(Constants.paramTypeBoltGroup parameter)
        {
            return parameter == Constants.paramTypeBoltGroup.BOLT_STANDARD ||
                   parameter == Constants.paramTypeBoltGroup.BOLT_TYPE ||
                   parameter == Constants.paramTypeBoltGroup.THREAD_IN_MATERIAL;
        }

        /// <summary>
        /// These assembly parameters get only the first sign.
        /// </summary>
        private bool IsTextAssemblyParameter(Constants.paramTypeAssembly parameter)
        {
            return parameter == Constants.paramTypeAssembly.NAME ||
                   parameter == Constants.paramTypeAssembly.PROFILE ||
                   parameter == Constants.paramTypeAssembly.ASSEMBLY_POS ||
                   parameter == Constants.paramTypeAssembly.PREFIX;
        }

        /// <summary>
        /// Turns a zero-based column number into bijective base-26 letters, with 0 giving A. For
        /// example, 27 gives remainder 1 ('B') and then column 0 ('A'), so "AB". For 702, the steps
        /// give 'A', 'A', 'A', so "AAA". Row i uses column _firstParameterColumnNo + i.
        /// </summary>
        public void FillNameColumnWithData()
        {
            for (int i = 0; i < conditionRows.Count; i++)
            {
                string columnName = "";
                int column = i + paraDialogData._firstParameterColumnNo;
                while (column >= 26)
                {
                    int remainder = column % 26;
                    column = column / 26 - 1;
                    columnName = columnName.Insert(0, Convert.ToChar(remainder + 65).ToString());
                }
                columnName = columnName.Insert(0, Convert.ToChar(column + 65).ToString());
                conditionRows[i].ColumnTextBox.Text = columnName;
            }
        }

        /// <summary>
        /// Runs on every close path: OK, Cancel and the title-bar close.
        /// </summary>
        private void FormClosedHandle(object sender, FormClosedEventArgs e)
        {
            paraDialogData.isShown = false;
        }

        /// <summary>
        /// Any entry but the last only refreshes this row's signs. The last entry opens a dialog to
        /// name a new template. If that dialog is cancelled, the selection returns to 0, which
        /// raises this handler again with the start entry.
        /// </summary>
        private void ParameterComboBoxHandler(object sender, EventArgs e)
        {
            ConditionRow row = FindRow(sender as Control);
            ComboBox comboBox = sender as ComboBox;
            if (comboBox.SelectedIndex != comboBox.Items.Count - 1)
            {
                UpdateSignComboBox(row);
                return;
            }
            TemplateNameDialog templateNameDialog = new TemplateNameDialog(csLocalization, "", objectType, parserInp);
            if (templateNameDialog.ShowDialog(this) != DialogResult.OK)
            {
                templateNameDialog.Dispose();
                comboBox.SelectedIndex = 0;
                return;
            }
            // Refilling the other combos resets their signs through this handler, so their current
            // signs are saved first.
            List<int> signIndexes = GetOtherSignIndexes(row);
            // The type is added before UpdateSignComboBox, which reads it. The new template
            // becomes the last template, so appending keeps templateTypes aligned with
            // templateNames.
            templateTypes.Add(templateNameDialog.GetDataType());
            // A fresh end entry is appended, and the old end slot becomes the new template's
            // label. The template's index is therefore Length + 1 + the previous template count.
            comboBox.Items.Add(csLocalization.GetText(Constants.paramEndString));
            comboBox.Items[comboBox.SelectedIndex] = csLocalization.GetText("Template") + " (" + templateNameDialog.GetTemplateName() + ")";
            // Replacing the selected item raises no selection change on every platform (Mono
            // raises none), so the row's signs are set to the new template's type here.
            UpdateSignComboBox(row);
            templateNames.Add(templateNameDialog.GetTemplateName());
            templateNameDialog.Dispose();
            FillTemplateStrings();
            RefillOtherParameterComboBoxes(comboBox);
            RestoreSignIndexes(row, signIndexes);
            UpdateRemoveTemplateButton();
            UpdateDropDownWidths();
        }

        /// <summary>
        /// Every combo holds the same items, so the first row stands for all. Drop-downs are
        /// widened to the longest item text only when it exceeds the 216-pixel combo width.
        /// </summary>
        private void UpdateDropDownWidths()
        {
            if (conditionRows.Count == 0)
            {
                return;
            }
            if (GetDropDownWidth(conditionRows[0].ParameterComboBox) > 216)
            {
                foreach (ConditionRow row in conditionRows)
                {
                    row.ParameterComboBox.DropDownWidth = GetDropDownWidth(row.ParameterComboBox);
                }
            }
            else
            {
                foreach (ConditionRow row in conditionRows)
                {
                    row.ParameterComboBox.DropDownWidth = 216;
                }
            }
        }

        /// <summary>
        /// Measured with the combo's own font. An empty list gives 0.
        /// </summary>
        private int GetDropDownWidth(ComboBox comboBox)
        {
            int maxWidth = 0;
            foreach (object item in comboBox.Items)
            {
                int width = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// The edited row already changed its items in place. Other rows get the full list rebuilt
        /// and their old index back; that index still names the same item because the new template
        /// was added after the existing ones.
        /// </summary>
        private void RefillOtherParameterComboBoxes(ComboBox comboBox)
        {
            ConditionRow currentRow = FindRow(comboBox);
            foreach (ConditionRow row in conditionRows)
            {
                if (row.Equals(currentRow))
                {
                    continue;
                }
                int selectedIndex = row.ParameterComboBox.SelectedIndex;
                row.ParameterComboBox.Items.Clear();
                row.ParameterComboBox.Items.Add(csLocalization.GetText(Constants.paramStartString));
                row.ParameterComboBox.Items.AddRange(paramStringsTranslated);
                row.ParameterComboBox.Items.AddRange(templateStrings);
                row.ParameterComboBox.Items.Add(csLocalization.GetText(Constants.paramEndString));
                // Restoring the index after Clear raises ParameterComboBoxHandler, which resets
                // this row's signs.
                row.ParameterComboBox.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// paraDialogData then refers to this dialog's own templateNames list.
        /// </summary>
        private void SaveData()
        {
            paraDialogData._listOfParameterData = GetParameterData();
            paraDialogData.additionalParameterNames = templateNames;
        }

        private List<ParameterData> GetParameterData()
        {
            List<ParameterData> parameterDataList = new List<ParameterData>();
            // For an objectType outside 0 to 3, this initial instance is the one added for each
            // row.
            ParameterData parameterData = new ParameterData();
            foreach (ConditionRow row in conditionRows)
            {
                string templateName = string.Empty;
                int selectedIndex = row.ParameterComboBox.SelectedIndex;
                // The >= test also catches the last fixed parameter, at index Length. For it,
                // Length - Length - 1 is -1, so it gets no template name.
                if (selectedIndex >= paramStringsTranslated.Length)
                {
                    if (selectedIndex - paramStringsTranslated.Length - 1 < 0)
                    {
                        templateName = string.Empty;
                    }
                    else
                    {
                        templateName = templateNames[selectedIndex - paramStringsTranslated.Length - 1];
                    }
                }
                // Every template index is clamped to Length+1, so only templateName and
                // selectedIndex tell templates apart. For example, with Length 10, index 5 gives
                // parameter 5 and no name, while index 12 gives parameter 11 and templateNames[1].
                int parameterIndex = selectedIndex <= paramStringsTranslated.Length + 1
                    ? selectedIndex
                    : paramStringsTranslated.Length + 1;
                // The sign's position in its combo is stored as the sign type. A one-sign row
                // therefore always gives the first value.
                Constants.signType sign = (Constants.signType)row.SignComboBox.SelectedIndex;
                switch (objectType)
                {
                    case 0:
                        parameterData = new ParameterData((Constants.paramTypePart)parameterIndex, sign, templateName, selectedIndex);
                        break;
                    case 1:
                        parameterData = new ParameterData((Constants.paramTypeBoltGroup)parameterIndex, sign, templateName, selectedIndex);
                        break;
                    case 2:
                        parameterData = new ParameterData((Constants.paramTypeRefObject)parameterIndex, sign, templateName, selectedIndex);
                        break;
                    case 3:
                        parameterData = new ParameterData((Constants.paramTypeAssembly)parameterIndex, sign, templateName, selectedIndex);
                        break;
                }
                parameterDataList.Add(parameterData);
            }
            return parameterDataList;
        }

        private void OkButtonHandler(object sender, EventArgs e)
        {
            SaveData();
            Close();
        }

        /// <summary>
        /// Closes without saving, so paraDialogData keeps its previous rows and template names.
        /// </summary>
        private void CancelButtonHandler(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The snapshot in oldTemplateNames tracks the template order as it was before each step.
        /// Each removed name is located in that snapshot, its type is dropped and the labels are
        /// rebuilt. Every row is then remapped, and the name leaves the snapshot last, so the next
        /// removal sees current indexes.
        /// </summary>
        private void RemoveTemplateButtonHandler(object sender, EventArgs e)
        {
            int removedIndex = 0;
            List<string> oldTemplateNames = new List<string>();
            oldTemplateNames.AddRange(templateNames);
            List<string> removedTemplates;
            TemplateRemoveDialog templateRemoveDialog = new TemplateRemoveDialog(csLocalization, templateNames, out removedTemplates);
            templateRemoveDialog.FillComboboxWithItems();
            if (templateRemoveDialog.ShowDialog(this) != DialogResult.OK)
            {
                templateRemoveDialog.Dispose();
                return;
            }
            templateRemoveDialog.Dispose();
            foreach (string removedTemplate in removedTemplates)
            {
                templateNames.Remove(removedTemplate);
                // Finds the removed name's position in the snapshot. If a name appears twice, the
                // last match wins.
                for (int i = 0; i < oldTemplateNames.Count; i++)
                {
                    if (oldTemplateNames[i].Equals(removedTemplate))
                    {
                        removedIndex = i;
                    }
                }
                templateTypes.RemoveAt(removedIndex);
                // Rebuilds the labels without the removed position. For example, removing B from
                // [A, B, C] sets removedIndex to 1: i=0 takes A, then i=1 skips to take C.
                templateStrings = new string[templateStrings.Length - 1];
                int skip = 0;
                for (int i = 0; i < templateStrings.Length; i++)
                {
                    if (i == removedIndex)
                    {
                        skip++;
                    }
                    templateStrings[i] = csLocalization.GetText("Template") + " (" + oldTemplateNames[i + skip] + ")";
                }
                foreach (ConditionRow row in conditionRows)
                {
                    // The sign is saved because clearing the items and reselecting resets it
                    // through the selection handler.
                    int signIndex = row.SignComboBox.SelectedIndex;
                    int selectedIndex;
                    if (row.ParameterComboBox.SelectedIndex > paramStringsTranslated.Length)
                    {
                        selectedIndex = row.ParameterComboBox.SelectedIndex - (paramStringsTranslated.Length + 1);
                        // A row on the removed template returns to the start entry, and a row on a
                        // later template moves down by one.
                        UpdateSelectionAfterRemove(row.ParameterComboBox, selectedIndex, removedIndex, oldTemplateNames, removedTemplate);
                    }
                    selectedIndex = row.ParameterComboBox.SelectedIndex;
                    row.ParameterComboBox.Items.Clear();
                    row.ParameterComboBox.Items.Add(csLocalization.GetText(Constants.paramStartString));
                    row.ParameterComboBox.Items.AddRange(paramStringsTranslated);
                    row.ParameterComboBox.Items.AddRange(templateStrings);
                    row.ParameterComboBox.Items.Add(csLocalization.GetText(Constants.paramEndString));
                    row.ParameterComboBox.SelectedIndex = selectedIndex;
                    // A row at the start entry keeps the sign list that its selection change just
                    // produced.
                    if (selectedIndex != 0)
                    {
                        row.SignComboBox.SelectedIndex = signIndex;
                    }
                }
                oldTemplateNames.RemoveAt(removedIndex);
            }
            UpdateRemoveTemplateButton();
            UpdateDropDownWidths();
        }

        /// <summary>
        /// signIndexes holds one value per row except currentRow, in row order. The offset skips
        /// currentRow. For example, with rows r0, r1 (current) and r2, r2 reads signIndexes[1].
        /// </summary>
        private void RestoreSignIndexes(ConditionRow currentRow, List<int> signIndexes)
        {
            int offset = 0;
            for (int i = 0; i < conditionRows.Count; i++)
            {
                if (conditionRows[i].Equals(currentRow))
                {
                    offset--;
                }
                else
                {
                    conditionRows[i].SignComboBox.SelectedIndex = signIndexes[i + offset];
                }
            }
        }

        private List<int> GetOtherSignIndexes(ConditionRow currentRow)
        {
            List<int> signIndexes = new List<int>();
            foreach (ConditionRow row in conditionRows)
            {
                if (row.Equals(currentRow))
                {
                    continue;
                }
                signIndexes.Add(row.SignComboBox.SelectedIndex);
            }
            return signIndexes;
        }

        /// <summary>
        /// templateIndex is the row's zero-based position among templates, checked against the
        /// current snapshot of names.
        /// </summary>
        private void UpdateSelectionAfterRemove(ComboBox comboBox, int templateIndex, int removedIndex, List<string> names, string removedName)
        {
            if (names[templateIndex].Equals(removedName))
            {
                comboBox.SelectedIndex = 0;
                return;
            }
            if (templateIndex > removedIndex)
            {
                comboBox.SelectedIndex--;
            }
        }

        /// <summary>
        /// There is nothing to remove while no templates exist.
        /// </summary>
        private void UpdateRemoveTemplateButton()
        {
            if (templateStrings.Length == 0)
            {
                removeTemplateButton.Enabled = false;
                return;
            }
            removeTemplateButton.Enabled = true;
        }

        private bool IsEmpty()
        {
            return conditionRows.Count == 0;
        }

        /// <summary>
        /// Draws directly on the panel outside a Paint event, so the hint appears or disappears at
        /// once. When rows exist, the panel is cleared to the background colour to erase the hint.
        /// </summary>
        private void DrawEmptyMessage()
        {
            using (Graphics graphics = verticalScrollPanel.CreateGraphics())
            {
                if (IsEmpty())
                {
                    graphics.DrawString(csLocalization.GetText("Press + to add a condition"), this.Font, Brushes.Black, 90f, verticalScrollPanel.Size.Height / 2);
                    return;
                }
                graphics.Clear(SystemColors.Control);
            }
        }

        /// <summary>
        /// Draws the hint again on every repaint while no rows exist, since direct drawing does not
        /// survive a repaint.
        /// </summary>
        private void FormOnPaint(object sender, PaintEventArgs e)
        {
            if (IsEmpty())
            {
                e.Graphics.DrawString(csLocalization.GetText("Press + to add a condition"), this.Font, Brushes.Black, 90f, verticalScrollPanel.Size.Height / 2);
            }
        }

        #endregion

        /// <summary>
        /// Holds the four controls of one row. FindRow identifies a row by any of them, by
        /// reference.
        /// </summary>
        private class ConditionRow
        {
            public ComboBox ParameterComboBox { get; set; }

            public TextBox ColumnTextBox { get; set; }

            public ComboBox SignComboBox { get; set; }

            public Button RemoveButton { get; set; }
        }
    }
}
