/*
 * Opens the condition dialog from a main window set up with two UDA names, then checks its rows'
 * letters, parameters and signs, and how OK, Cancel, removing a row and adding or removing
 * templates change them. Each test gets a fresh main window, and Dispose closes the windows it
 * owns before the window itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CS_Fill_UDA_From_Excel;
using Xunit;

public class ConditionDialogTests : IDisposable
{
    /// <summary>
    /// The two UDA names take the file's columns A and B, so the first condition row is lettered C.
    /// </summary>
    private readonly MainDialog mainDialog = Ui.OpenMainDialog("COMMENT", "USER_FIELD_1");

    public void Dispose()
    {
        foreach (Form form in mainDialog.OwnedForms)
        {
            form.Close();
        }
        mainDialog.Close();
    }

    private ConditionDialog OpenConditions()
    {
        Ui.Click(mainDialog, "conditionsButton");
        // Filters on Visible so that exactly one shown condition dialog must exist; Single throws
        // on none or several.
        return mainDialog.OwnedForms.OfType<ConditionDialog>().Single(dialog => dialog.Visible);
    }

    private static string[] Column(ConditionDialog dialog, string name)
    {
        return Ui.Find<Control>(dialog, name).Select(control => control.Text).ToArray();
    }

    private static int[] Selected(ConditionDialog dialog, string name)
    {
        return Ui.Find<ComboBox>(dialog, name).Select(comboBox => comboBox.SelectedIndex).ToArray();
    }

    [Fact]
    public void DefaultRowsAreLetteredAfterTheUDAColumnsAndTextParametersTakeOnlyEquals()
    {
        ConditionDialog dialog = OpenConditions();

        // Ten default rows run from C to L; a sign box with one item holds only "=", while the
        // last row offers five signs yet starts on "=".
        Assert.Equal(new[] { "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" }, Column(dialog, "columnTextBox"));
        Assert.Equal(new[] { 1, 5, 5, 6, 6, 7, 7, 2, 4, 3 }, Selected(dialog, "parameterComboBox"));
        Assert.Equal(new[] { "=", ">", "<", ">", "<", ">", "<", "=", "=", "=" }, Column(dialog, "signComboBox"));
        Assert.Equal(new[] { 1, 5, 5, 5, 5, 5, 5, 1, 1, 5 },
            Ui.Find<ComboBox>(dialog, "signComboBox").Select(comboBox => comboBox.Items.Count));
    }

    [Fact]
    public void OkSavesTheRowsForTheNextOpeningAndCancelDropsChanges()
    {
        ConditionDialog dialog = OpenConditions();
        // Index 1 is the second row, D; as its sign is the only edit, the saved list must equal
        // the two-UDA defaults with that one sign changed.
        Ui.Find<ComboBox>(dialog, "signComboBox")[1].SelectedIndex = (int)Constants.signType.GE;
        Ui.Click(dialog, "okButton");

        ParaDialogData saved = mainDialog.paraDialogData;
        ParaDialogData defaults = new ParaDialogData(2);
        defaults._listOfParameterData[1].signType = Constants.signType.GE;
        Assert.Equal(defaults._listOfParameterData.Select(Describe), saved._listOfParameterData.Select(Describe));

        dialog = OpenConditions();
        Assert.Equal(">=", Column(dialog, "signComboBox")[1]);
        // This parameter change is cancelled, so the saved rows and their not-shown state must
        // stay as OK left them.
        Ui.Find<ComboBox>(dialog, "parameterComboBox")[1].SelectedIndex = 0;
        Ui.Click(dialog, "cancelButton");

        Assert.Equal(defaults._listOfParameterData.Select(Describe), mainDialog.paraDialogData._listOfParameterData.Select(Describe));
        Assert.False(mainDialog.paraDialogData.isShown);
    }

    private static string Describe(ParameterData data)
    {
        // Rows are compared as four fields joined into text, with no reliance on any equality of
        // ParameterData.
        return data.parameter + " " + data.signType + " " + data.templateName + " " + data.selectedItem;
    }

    [Fact]
    public void RemovingARowLettersTheRowsAfterIt()
    {
        ConditionDialog dialog = OpenConditions();
        // Every row's remove button shares the name addConditionButton and differs only by its
        // Tag.
        Button[] removeButtons = Ui.Find<Button>(dialog, "addConditionButton")
            .Where(button => button.Tag.Equals("removeConditionButton")).ToArray();

        // Removing the third row, E, drops one of the two rows with parameter index 5 and letters
        // every later row one step earlier, ending at K.
        removeButtons[2].PerformClick();

        Assert.Equal(new[] { "C", "D", "E", "F", "G", "H", "I", "J", "K" }, Column(dialog, "columnTextBox"));
        Assert.Equal(new[] { 1, 5, 6, 6, 7, 7, 2, 4, 3 }, Selected(dialog, "parameterComboBox"));
    }

    private static void AddTemplate(ComboBox parameterComboBox, string templateName)
    {
        // Queued before the selection below, since choosing the last parameter item opens the
        // modal name dialog, which blocks until the timer answers it.
        Ui.AnswerDialog<TemplateNameDialog>(nameDialog =>
        {
            Ui.Find<TextBox>(nameDialog, "templateNameTextBox")[0].Text = templateName;
            Ui.Click(nameDialog, "okButton");
        });
        parameterComboBox.SelectedIndex = parameterComboBox.Items.Count - 1;
    }

    [Fact]
    public void TemplatesTakeTheSignsOfTheirTypeAndRowsKeepTheirTemplateWhenAnotherIsRemoved()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        // WEIGHT reads as DOUBLE and PHASE_NAME as STRING; the commented line is skipped.
        File.WriteAllText(Path.Combine(folder, "contentattributes_userdefined.lst"),
            "// name type\nWEIGHT FLOAT\nPHASE_NAME CHARACTER\n");
        Environment.SetEnvironmentVariable("XS_TEMPLATE_DIRECTORY", folder);
        ConditionDialog dialog = OpenConditions();
        ComboBox[] parameters = Ui.Find<ComboBox>(dialog, "parameterComboBox");
        ComboBox[] signs = Ui.Find<ComboBox>(dialog, "signComboBox");

        AddTemplate(parameters[0], "WEIGHT");
        AddTemplate(parameters[1], "PHASE_NAME");

        Assert.Equal(new[] { "Template (WEIGHT)", "Template (PHASE_NAME)" }, parameters.Take(2).Select(comboBox => comboBox.Text));
        // The numeric template offers five signs and the text template one; the third row keeps
        // its five and "<".
        Assert.Equal(new[] { 5, 1, 5 }, signs.Take(3).Select(comboBox => comboBox.Items.Count));
        Assert.Equal("<", signs[2].Text);

        Ui.AnswerDialog<TemplateRemoveDialog>(removeDialog =>
        {
            Ui.Find<ComboBox>(removeDialog, "templateComboBox")[0].SelectedItem = "WEIGHT";
            Ui.Click(removeDialog, "okButton");
        });
        // Removing WEIGHT resets the first row to None and leaves the PHASE_NAME row as it was.
        Ui.Click(dialog, "addTemplateButton");

        Assert.Equal(new[] { "None", "Template (PHASE_NAME)" }, parameters.Take(2).Select(comboBox => comboBox.Text));
        Assert.Single(signs[1].Items);
        Assert.Equal("<", signs[2].Text);
        Ui.Click(dialog, "okButton");
        ParameterData saved = mainDialog.paraDialogData._listOfParameterData[1];
        Assert.Equal(new[] { "PHASE_NAME" }, mainDialog.paraDialogData.additionalParameterNames);
        Assert.Equal("TEMPLATE PHASE_NAME 13", saved.parameter + " " + saved.templateName + " " + saved.selectedItem);
        // Clearing the variable makes later type lookups find no folder again.
        Environment.SetEnvironmentVariable("XS_TEMPLATE_DIRECTORY", null);
        Directory.Delete(folder, true);
    }
}
