/*
 * Fills model objects from a semicolon-separated file through the main window and checks which
 * objects get which values. Each test adds parts or bolt groups with report properties, writes the
 * file to a temporary path and names it in the window before FillUDAs runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CS_Fill_UDA_From_Excel;
using Tekla.Structures.Model;
using Xunit;

public class MainDialogTests : IDisposable
{
    private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
    private MainDialog mainDialog;

    public MainDialogTests()
    {
        // Model.Objects is static, so objects left by an earlier test would be filled too.
        Model.Objects.Clear();
    }

    public void Dispose()
    {
        mainDialog.Close();
        File.Delete(path);
    }

    private static T AddObject<T>(params object[] properties) where T : ModelObject, new()
    {
        T modelObject = new T();
        for (int i = 0; i < properties.Length; i += 2)
        {
            // Arguments come as name and value pairs; texts must be strings and numbers doubles,
            // since GetReportProperty checks the type.
            modelObject.Properties.Add((string)properties[i], properties[i + 1]);
        }
        Model.Objects.Add(modelObject);
        return modelObject;
    }

    private void OpenWithFile(string content, params string[] udaNames)
    {
        File.WriteAllText(path, content);
        mainDialog = Ui.OpenMainDialog(udaNames);
        Ui.Find<TextBox>(mainDialog, "fileTextBox")[0].Text = path;
    }

    private int Fill()
    {
        int filledCount;
        Assert.True(mainDialog.FillUDAs(out filledCount));
        return filledCount;
    }

    [Theory]
    [InlineData("\n")]
    [InlineData("\r\n")]
    public void DefaultPartConditionsFillOnlyThePartsThatFitARow(string newLine)
    {
        object[] column = { "PROFILE", "HEA200", "MATERIAL", "S235", "NAME", "COLUMN", "CLASS", "2", "THICKNESS", 10.0, "HEIGHT", 200.0, "LENGTH", 2000.0 };
        Part fitsFirstRow = AddObject<Part>(column);
        Part fitsSecondRow = AddObject<Part>("PROFILE", "IPE300", "MATERIAL", "S355", "NAME", "BEAM", "CLASS", "3", "THICKNESS", 7.1, "HEIGHT", 300.0, "LENGTH", 4000.0);
        Part fitsNoRow = AddObject<Part>("PROFILE", "HEA200", "MATERIAL", "S355", "NAME", "COLUMN", "CLASS", "2", "THICKNESS", 10.0, "HEIGHT", 200.0, "LENGTH", 2000.0);
        BoltGroup notAPart = AddObject<BoltGroup>(column);
        // Columns A and B fill COMMENT and USER_FIELD_1; the first row fits the first part, whose
        // thickness 10, height 200 and length 2000 lie within 5 to 15, 150 to 250 and 1000 to
        // 3000. The third row's length 5000 to 6000 fits nothing.
        OpenWithFile(string.Join(newLine,
            "first;A;HEA200;5;15;150;250;1000;3000;S235;;",
            "second;;IPE300;;;;;;;S355;BEAM;3",
            "third;C;HEA200;5;15;150;250;5000;6000;S235;;") + newLine, "COMMENT", "USER_FIELD_1");

        Assert.Equal(2, Fill());
        Assert.Equal("first", fitsFirstRow.Properties["COMMENT"]);
        Assert.Equal("A", fitsFirstRow.Properties["USER_FIELD_1"]);
        Assert.Equal("second", fitsSecondRow.Properties["COMMENT"]);
        // An empty UDA cell leaves that property unset.
        Assert.False(fitsSecondRow.Properties.ContainsKey("USER_FIELD_1"));
        Assert.False(fitsNoRow.Properties.ContainsKey("COMMENT"));
        // The bolt group shares the first part's properties yet gets nothing, as only parts are
        // filled.
        Assert.False(notAPart.Properties.ContainsKey("COMMENT"));
    }

    [Fact]
    public void ATemplateConditionMatchesTheNamedReportPropertyAndACellThatIsNoNumberMatchesNothing()
    {
        Part heavy = AddObject<Part>("WEIGHT", 50.0);
        Part light = AddObject<Part>("WEIGHT", 20.0);
        // Column A fills COMMENT and column C is compared with WEIGHT: 50 > 40 fits, 20 does not,
        // and abc fits no part.
        OpenWithFile("heavy;any;40\nodd;any;abc\n", "COMMENT");
        mainDialog.paraDialogData = new ParaDialogData(1, false);
        mainDialog.paraDialogData._listOfParameterData.Add(new ParameterData(Constants.paramTypePart.NONE, Constants.signType.EQ, string.Empty, 0));
        mainDialog.paraDialogData._listOfParameterData.Add(new ParameterData(Constants.paramTypePart.TEMPLATE, Constants.signType.GT, "WEIGHT", 13));

        Assert.Equal(1, Fill());
        Assert.Equal("heavy", heavy.Properties["COMMENT"]);
        Assert.False(light.Properties.ContainsKey("COMMENT"));
    }

    [Fact]
    public void AMissingFileIsReportedAndFillsNothing()
    {
        Part part = AddObject<Part>("PROFILE", "HEA200");
        OpenWithFile(string.Empty, "COMMENT");
        File.Delete(path);
        string caption = null;
        // Queued before FillUDAs, which blocks in the modal error message until the timer reads
        // its caption and closes it.
        Ui.AnswerDialog<Form>(messageBox =>
        {
            caption = messageBox.Text;
            messageBox.Close();
        });
        int filledCount;

        Assert.False(mainDialog.FillUDAs(out filledCount));
        Assert.Equal("Error!", caption);
        Assert.False(part.Properties.ContainsKey("COMMENT"));
    }
}
