/*
 * Lists the given template names in a combo and records the one chosen on OK in a list that the
 * caller received through the constructor's out parameter. The caller fills the combo with
 * FillComboboxWithItems after construction, then reads the out list once the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using cs_net_lib;

namespace CS_Fill_UDA_From_Excel
{
    /// <summary>
    /// Asks which template to remove. OK adds the chosen name to removedTemplates; the given list
    /// is left alone, as ConditionDialog removes the names itself.
    /// </summary>
    public class TemplateRemoveDialog : Form
    {
        #region Private Members Variables

        private List<string> templateNames;
        /// <summary>
        /// The same list object as the constructor's out parameter, so additions here are seen by
        /// the caller.
        /// </summary>
        private List<string> removedTemplates;
        private Label templateLabel;
        private ComboBox templateComboBox;
        private Button okButton;
        private Button cancelButton;

        #endregion

        public TemplateRemoveDialog(CSLocalization csLocalization, List<string> templateNames, out List<string> removedTemplates)
        {
            InitializeComponent();
            csLocalization.Localize(this);
            this.templateNames = templateNames;
            removedTemplates = new List<string>();
            this.removedTemplates = removedTemplates;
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
            this.templateLabel = new System.Windows.Forms.Label();
            this.templateComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // templateLabel
            // 
            this.templateLabel.AutoSize = true;
            this.templateLabel.Location = new System.Drawing.Point(12, 12);
            this.templateLabel.Name = "templateLabel";
            this.templateLabel.TabIndex = 0;
            this.templateLabel.Text = "Template";
            // 
            // templateComboBox
            // 
            this.templateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.templateComboBox.Location = new System.Drawing.Point(12, 30);
            this.templateComboBox.Name = "templateComboBox";
            this.templateComboBox.Size = new System.Drawing.Size(260, 21);
            this.templateComboBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(116, 62);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButtonHandler);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(197, 62);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // TemplateRemoveDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 97);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.templateComboBox);
            this.Controls.Add(this.templateLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateRemoveDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remove template";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Methods

        public void FillComboboxWithItems()
        {
            // Names are copied into the combo at this call; later changes to the list don't show.
            templateComboBox.Items.AddRange(templateNames.ToArray());
            if (templateComboBox.Items.Count > 0)
            {
                templateComboBox.SelectedIndex = 0;
            }
        }

        private void OkButtonHandler(object sender, EventArgs e)
        {
            // With an empty list nothing is selected, so null is added. Setting DialogResult
            // closes the form when it is shown with ShowDialog.
            removedTemplates.Add((string)templateComboBox.SelectedItem);
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
