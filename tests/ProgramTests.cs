/*
 * Runs the entry point and expects no open window after the licence check refuses.
 */
using System.Windows.Forms;
using CS_Fill_UDA_From_Excel;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void StartEndsWithoutAWindowWhenTheLicenceCheckRefuses()
    {
        typeof(MainDialog).Assembly.EntryPoint.Invoke(null, null);

        Assert.Empty(Application.OpenForms);
    }
}
