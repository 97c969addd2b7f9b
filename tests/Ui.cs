using System;
using System.Linq;
using System.Windows.Forms;
using CS_Fill_UDA_From_Excel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the windows as a user does: through their named controls, and answers a modal dialog
/// from a timer that ticks inside its message loop.
/// </summary>
internal static class Ui
{
    public static MainDialog OpenMainDialog(params string[] udaNames)
    {
        MainDialog mainDialog = new MainDialog();
        mainDialog.Show();
        Find<TextBox>(mainDialog, "udaNamesTextBox")[0].Lines = udaNames;
        return mainDialog;
    }

    public static T[] Find<T>(Control parent, string name) where T : Control
    {
        return parent.Controls.Find(name, true).Cast<T>().ToArray();
    }

    public static void Click(Control parent, string name)
    {
        Find<Button>(parent, name)[0].PerformClick();
    }

    public static void AnswerDialog<T>(Action<T> answer) where T : Form
    {
        Timer timer = new Timer { Interval = 20 };
        timer.Tick += (sender, e) =>
        {
            T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Modal);
            if (dialog != null)
            {
                timer.Dispose();
                answer(dialog);
            }
        };
        timer.Start();
    }
}
