/*
 * Shows the about dialog, filling version and license text at construction and starting an update
 * check from its click handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AppwizRemote
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates VersionText and LicenseText from the
            // XAML.
            ShowVersionAndLicense();
        }

        private void Click_CheckForUpdates(object sender, EventArgs e)
        {
            AppUpdate.CheckForUpdates();
        }

        private void ShowVersionAndLicense()
        {
            VersionText.Text = "Version " + AppUpdate.ShowVersionInAbout();
            LicenseText.Text = AppLicense.GetAppLicense();
        }
    }
}
