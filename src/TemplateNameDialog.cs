/*
 * Shows one text box for a template name, with OK and Cancel buttons that set the dialog result
 * and answer Enter and Escape. The caller reads the name through GetTemplateName and its value
 * kind through GetDataType.
 */
using System.ComponentModel;
using System.Windows.Forms;
using cs_net_lib;

namespace CS_Fill_UDA_From_Excel
{
    /// <summary>
    /// Asks for the name of the template (a report property) that a condition matches.
    /// </summary>
    public class TemplateNameDialog : Form
    {
        #region Private Members Variables

        private Label templateNameLabel;
        private TextBox templateNameTextBox;
        private Button okButton;
        private Button cancelButton;

        #endregion

        /// <summary>
        /// The text box starts with templateName. objectType and parserInp are taken as
        /// ConditionDialog hands them on; the name is not checked against them.
        /// </summary>
        public TemplateNameDialog(CSLocalization csLocalization, string templateName, int objectType, ParserInp parserInp)
        {
            InitializeComponent();
            csLocalization.Localize(this);
            // The passed name is shown for editing.
            templateNameTextBox.Text = templateName;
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
            this.templateNameLabel = new System.Windows.Forms.Label();
            this.templateNameTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // templateNameLabel
            // 
            this.templateNameLabel.AutoSize = true;
            this.templateNameLabel.Location = new System.Drawing.Point(12, 12);
            this.templateNameLabel.Name = "templateNameLabel";
            this.templateNameLabel.TabIndex = 0;
            this.templateNameLabel.Text = "Template name";
            // 
            // templateNameTextBox
            // 
            this.templateNameTextBox.Location = new System.Drawing.Point(12, 30);
            this.templateNameTextBox.Name = "templateNameTextBox";
            this.templateNameTextBox.Size = new System.Drawing.Size(260, 20);
            this.templateNameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(116, 62);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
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
            // TemplateNameDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 97);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.templateNameTextBox);
            this.Controls.Add(this.templateNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateNameDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add template";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Methods

        public string GetTemplateName()
        {
            return templateNameTextBox.Text;
        }

        public ContentAttributesReader.TargetTypes GetDataType()
        {
            // The kind is worked out anew from the current text at each call; an empty box is
            // passed on as it is.
            return new ContentAttributesReader().GetTargetType(GetTemplateName());
        }

        #endregion
    }
}
