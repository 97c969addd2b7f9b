/*
 * Starts the program in three gated steps: it asks the licensing library for permission, then
 * requires a live Tekla Structures model connection, and finally opens MainDialog. The dialog is
 * owned by the Tekla main window when one is found. TeklaMainWindow supplies that owner handle by
 * searching the running processes each time its Handle is read.
 */
using System;
using System.Windows.Forms;


namespace CS_Fill_UDA_From_Excel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            cs_net_lib.Security security = cs_net_lib.Security.GetInstance();
            security.SecretProgramNameString = cs_restricted_strings.pg_ML008;
            security.SecretVersionNumberString = cs_restricted_strings.vn_1_0_0_0;
            // Without permission Main returns before any window is created, so the process simply
            // ends.
            if (!security.ObtainPermission(true))
            {
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
            MainDialog window;
            // The warning box is modal, so the process exits with code -1 only after the user
            // closes it.
            if (!model.GetConnectionStatus())
            {
                MessageBox.Show(
                    "You cannot use this program without TeklaStructures, please run TeklaStructures", "Warning!",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Environment.Exit(-1);
                return;
            }

            TeklaMainWindow parentWindow = new TeklaMainWindow();
            // Each read of Handle repeats the process search, so this test and the Show call below
            // look up the window separately.
            if (parentWindow.Handle != IntPtr.Zero)
            {
                window = new MainDialog(parentWindow);
                window.Show(parentWindow);
            }
            else
            {
                window = new MainDialog();
                window.Show();
            }

            // Run keeps the message loop going until this form closes.
            Application.Run(window);
        }
    }


    public class TeklaMainWindow : IWin32Window
    {
        private IntPtr _handle = IntPtr.Zero;
        public IntPtr Handle
        {
            get
            {
                if (GetMeTeklaMainWindow())
                {
                    return _handle;
                }
                return IntPtr.Zero;
            }
        }
        /// <summary>
        /// Takes the main window handle of the first process named Tekla.Structures. When no such
        /// process is running, the cached handle is reset to zero and false is returned. A process
        /// whose main window handle is zero still yields true, and Handle then returns that zero.
        /// </summary>
        private Boolean GetMeTeklaMainWindow()
        {
            Boolean returnValue = false;

            System.Diagnostics.Process[] processes =
                System.Diagnostics.Process.GetProcessesByName("Tekla.Structures");

            if (processes != null)
            {
                foreach (System.Diagnostics.Process proc in processes)
                    if (proc != null)
                    {
                        _handle = proc.MainWindowHandle;
                        returnValue = true;
                        break;

                    }
            }
            if (!returnValue)
            {
                _handle = IntPtr.Zero;
            }
            return returnValue;
        }

    }

}
