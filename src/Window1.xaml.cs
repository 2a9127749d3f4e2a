/*
 * Main window that lists the programs installed on one machine, exports the list and uninstalls
 * the selected program, locally or on a remote PC. Every load follows the same order:
 * LoadWaitWindow opens a loading window, then Load_McDataGrid reads the machine's registry through
 * ReadRegKey and closes that window whether it succeeds or fails. InputBoxResult holds the name
 * for the next load. InputBoxResultForReload holds the machine the grid stands for, and export,
 * reload and uninstall all use that name. The uninstall path compares that name with the local
 * machine name, and Get_CheckedParameter turns the selected row's uninstall string into a command
 * line for cmd.exe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using System.Resources;
using System.Management;
using System.Windows.Threading;
using System.ComponentModel;
using System.IO;

namespace AppwizRemote
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Machine name for the next Load_McDataGrid call; set by the command line, either input
        /// dialog, Reload or F5.
        /// </summary>
        private string InputBoxResult;
        /// <summary>
        /// Machine the grid currently stands for; it names the export file, is reloaded by Reload
        /// and F5, and picks local or remote uninstall.
        /// </summary>
        private string InputBoxResultForReload;

        public Window1()
        {
            InitializeComponent();

            // Index 0 holds the program path, so a length of 2 means exactly one user argument,
            // taken as the machine name.
            string[] args = Environment.GetCommandLineArgs();

         
            if (args.Length == 2)
            {
                InputBoxResult = args[1];
                // The loading window must be open first, because Load_McDataGrid closes the first
                // open LoadingWindow on both of its paths.
                LoadWaitWindow();
                Load_McDataGrid();
            }
            else
            {
                ShowInputDialog();
            }
        }


        public void Load_McDataGrid()
        {
            try
            {
                // If the registry read throws, this assignment never happens and the grid keeps
                // its earlier items.
                McDataGrid.ItemsSource = ReadRegKey.ReadRegistryFromRemoteMachine(InputBoxResult);
                AllApps.Content = "Apps total: " + McDataGrid.Items.Count;
                ProgramPCname.Content = "Programs on remote pc: " + InputBoxResult;
                // Sorts on the Name property of the row objects, A to Z.
                McDataGrid.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

                //remember the variable for reload
                InputBoxResultForReload = InputBoxResult;
                //close Loading Screen Window
                Application.Current.Windows.OfType<LoadingWindow>().First().Close();


            }
            catch (Exception e)
            {
                // On failure InputBoxResultForReload is not updated here, so after a failed
                // Connect, Reload goes back to the earlier machine.
                Application.Current.Windows.OfType<LoadingWindow>().First().Close();
                MessageBox.Show(e.Message, "AppwizRemote ErrorMessage!");
            }
        }

        private void LoadWaitWindow()
        {
            //Load waiting winow for while Form Load_McDataGrid is working
            LoadingWindow loadingWindow = new LoadingWindow();
            // Show does not block, so the caller goes on to the load while this window is visible.
            loadingWindow.Show();

        }

        private void ShowInputDialog()
        {
            InputDialog inputDialog = new InputDialog("Please enter here a name of remote PC. \nDefault value is your local PC.\n");
            inputDialog.ShowtxtAnswer();
            // ShowDialog blocks until the dialog closes, so DialogResult and Answer are final
            // below.
            inputDialog.ShowDialog();
            inputDialog.Activate();
            this.WindowState = WindowState.Normal;

            // False means the dialog was cancelled; closing here leaves the program with no main
            // window.
            if (inputDialog.DialogResult == false)
            {
                //close the main window, when cancel was clicked in InputDialog window
                Close();
            }
            else
            {
                LoadWaitWindow();
                InputBoxResult = inputDialog.Answer();
                // Set before loading, so Reload and uninstall target this name even if the first
                // load fails.
                InputBoxResultForReload = inputDialog.Answer();
                Load_McDataGrid(); 
            }
        }


        //when Connect button was clicked -->>
        private void Connect_Click(object sender, RoutedEventArgs e)
        {            

            //call InputDialog window
            InputDialog inputDialog = new InputDialog("\nPlease enter here a name of remote PC.\n");
            inputDialog.ShowDialog();
            inputDialog.Activate();

            // Read even if the dialog was cancelled; the check below keeps a cancelled or empty
            // answer from being loaded.
            InputBoxResult = inputDialog.Answer();

            //if the dialog was not cancelled and inputbox was not empty - give values from input box to Load_McDataGrid(); and load this values into McDataGrid, otherwise close InputDialog window without any actions
            if (!String.IsNullOrEmpty(InputBoxResult) && inputDialog.DialogResult != false)
            {
                //call waiting window
                LoadWaitWindow();
                Load_McDataGrid();               
            };
        }


        #region export McDataGrid to html
        /// <summary>
        /// Copies the whole grid with headers as HTML through the clipboard and writes that HTML to
        /// a file in the current directory. It returns the relative file name, e.g. machine PC01
        /// gives "PC01_SoftwareList.xls".
        /// </summary>
        private string CopyDataGrid()
        {
            //the list selects one program at a time, so it selects all only while it is copied
            McDataGrid.SelectionMode = DataGridSelectionMode.Extended;
            // SelectAllCells needs Extended mode; Single is restored once the copy is done.
            McDataGrid.SelectAllCells();
            McDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            ApplicationCommands.Copy.Execute(null, McDataGrid);
            McDataGrid.UnselectAllCells();
            McDataGrid.SelectionMode = DataGridSelectionMode.Single;
            string file = InputBoxResultForReload + "_SoftwareList.xls";

            string result = (string)System.Windows.Clipboard.GetData(DataFormats.Html);
            // The clipboard is emptied after reading, so whatever the user had copied before is
            // lost too.
            System.Windows.Clipboard.Clear();

            // The path is relative, so the file lands in the current directory, and any existing
            // file of that name is overwritten.
            StreamWriter sw = new StreamWriter(file);
            sw.WriteLine(result);
            sw.Close();

            return file;
        }
        #endregion

        #region Export_Click
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // The directory is read first, then CopyDataGrid runs; both refer to the same current
            // directory.
            MessageBox.Show("List of installed software was exported to: " + Directory.GetCurrentDirectory() + "\\" + CopyDataGrid(), "AppwizRemote Export");

        }
        #endregion

        #region Uninstall_Click
        //Uninstall button is checked
        private void Uninstall_Click(object sender, RoutedEventArgs e)
        {
            // Case-insensitive, so "pc01" matches local name "PC01" and takes the local path.
            if (String.Equals(InputBoxResultForReload, System.Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                UninstallLocalPC();
            }
            else
            {
                UninstallRemotePC();
            }
        }

        #region UninstallLocalPC method
        private void UninstallLocalPC()
        {
            string filename = System.Environment.ExpandEnvironmentVariables(@"%windir%\System32\cmd.exe");

            switch (System.Windows.MessageBox.Show("Are you sure to uninstall this program?", "AppwizRemote", MessageBoxButton.YesNoCancel))
            {
                case MessageBoxResult.Yes:
                    try
                    {
                        // With no row selected, Get_CheckedParameter throws; the catch turns that
                        // into the selection message. The parameter starts with " /k", so the cmd
                        // window stays open after the uninstaller ends.
                        Process.Start(filename, Get_CheckedParameter());
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Select the Program and try again!", "No Program was selected!");
                    }
                    break;
                case MessageBoxResult.No:
                    break;
                case MessageBoxResult.Cancel:
                    break;
            }
        }
        #endregion UninstallLocalPC method



        #region UninstallRemotePC method

        private void UninstallRemotePC()
        {
            // The remote-execution tool must sit in the current directory; if it is missing, the
            // user is offered a download and no uninstall runs.
            var filename = System.Environment.CurrentDirectory + @"\psexec64.exe";
            if (!File.Exists(filename))
            {                
                switch (MessageBox.Show("PsExec not fount! \n\nTo uninstall remote Applications, you need to download PsExec and locate it in the same folder like AppwizRemote. \n\nDo you like to download PsExec now? ", "AppwizRemote", MessageBoxButton.YesNoCancel))
                {
                    case MessageBoxResult.Yes:
                        try
                        {
                            // Process.Start hands the address to the shell, which opens it in the
                            // default handler.
                            Process.Start(@"https://live.sysinternals.com/psexec64.exe");
                        }
                        catch (Exception exept)
                        {
                            MessageBox.Show(exept.Message, "AppwizRemote ErrorMessage!");
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
            {

                switch (MessageBox.Show("Are you sure to uninstall this program?", "AppwizRemote", MessageBoxButton.YesNoCancel))
                {
                    case MessageBoxResult.Yes:
                        try
                        {
                            // Runs "cmd.exe /c" inside %comspec% and wraps the whole line in an
                            // outer quote pair that cmd /c strips, so the tool path stays quoted,
                            // e.g. ""C:\dir\tool.exe" -h -s \\PC01 cmd /c ...".
                            Process.Start(System.Environment.ExpandEnvironmentVariables("%comspec%"), "cmd.exe /c \"\"" + filename + "\"" + Get_CheckedParameter() + "\"");

                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Select the Program and try again!", "No Program was selected!");
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
        }
        #endregion UninstallRemotePC method



        #region Get_CheckedParameter method
        private string Get_CheckedParameter()
        {
            // The result begins with a space because both callers append it directly after a file
            // name or quote.
            string parameter;
            // SelectedItem is null when nothing is selected; reading UninstallString below then
            // throws, and the uninstall methods catch it.
            RegKey regKey = (RegKey)McDataGrid.SelectedItem;

            String uninstallCommandKeyValue = regKey.UninstallString;

            #region UninstallString contains msiexec.exe
            if (uninstallCommandKeyValue.ToLower().Contains("msiexec.exe"))
            {

                //replace parameters to windows installer msiexec.exe
                if (uninstallCommandKeyValue.ToLower().Contains("msiexec.exe /i"))
                {
                    // Lowercases the whole command and replaces every "/i", e.g. "MsiExec.exe
                    // /I{ABC}" becomes "msiexec.exe /x{abc}", and the next line adds " /qn".
                    uninstallCommandKeyValue = uninstallCommandKeyValue.ToLower().Replace("/i", "/x");
                }

                // Added to every msiexec command, including ones that already used /x.
                uninstallCommandKeyValue = uninstallCommandKeyValue + " /qn";
            }
            #endregion UninstallString contains msiexec.exe

            #region UninstallString does not contain 'msiexec.exe' but '.exe'
            //for 3rd party uninstall applications, if UninstallString contains '.exe' but not 'msiexec.exe'
            if (!uninstallCommandKeyValue.ToLower().Contains("msiexec.exe") && uninstallCommandKeyValue.ToLower().Contains(".exe"))
            {
                if (uninstallCommandKeyValue.ToLower().Contains("\""))
                {
                    uninstallCommandKeyValue = uninstallCommandKeyValue + " /S";
                }
                else
                {
                    uninstallCommandKeyValue = "\"" + uninstallCommandKeyValue + "\"" + " /S";
                }
            }
            else
            {
                uninstallCommandKeyValue = uninstallCommandKeyValue ?? "";
            }
            #endregion UninstallString does not contain 'msiexec.exe' but '.exe'

            if (String.Equals(InputBoxResultForReload, System.Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                parameter = " /k " + uninstallCommandKeyValue;
            }
            else
            {
                //carets keep the local cmd from running parts of the remote PC's uninstall string; PsExec gets it unchanged
                parameter = " -h -s \\\\" + InputBoxResultForReload + " cmd /c " + System.Text.RegularExpressions.Regex.Replace(uninstallCommandKeyValue, "[\\^&|<>()\"%]", "^$0") + " & echo Please note: if cmd exited with error code \"0\", this uninstall process was successful! & timeout /t 15";
            }

         
            return parameter;
        }
        #endregion Get_CheckedParameter method


        #endregion Uninstall_Click

        #region Reload button
        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            // Reload reuses the machine the grid was last loaded for, not the last dialog answer.
            InputBoxResult = InputBoxResultForReload;
            LoadWaitWindow();
            Load_McDataGrid();

        }
        #endregion Reload button


        #region About Window button
        private void About_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.Show();

        }
        #endregion About Window button




        #region popup Window Method 

        private void PopupWindow()
        {
            PopupText.IsOpen = true;
            // 20,000,000 ticks of 100 ns is 2 seconds of popup.
            this.waitingFor(20000000);
            PopupText.IsOpen = false;
        }

        private void PopupWindowConnecting()
        {
            ConnnectPopup.IsOpen = true;
            this.waitingFor(20000000);
            ConnnectPopup.IsOpen = false;
        }

        /// <summary>
        /// Blocks the caller while it keeps the UI alive: each pass queues an empty
        /// Background-priority call and waits for it. Higher-priority work such as rendering the
        /// popup therefore runs first.
        /// </summary>
        private void waitingFor(long ticks)
        {

            long targetTicks = DateTime.Now.AddTicks(ticks).Ticks;
            for (; DateTime.Now.Ticks < targetTicks; )
            {
                Dispatcher.Invoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate
                {
                    return null;
                }), null);
            }
        }

        #endregion popup Window Method


        #region OnKeyUp
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // F5 does the same as the Reload button.
            if (e.Key == System.Windows.Input.Key.F5)
            {
                InputBoxResult = InputBoxResultForReload;
                LoadWaitWindow();
                Load_McDataGrid();
            }
        }
        #endregion

    }
}
