/*
 * Reports the program's version and offers ClickOnce updates, showing each outcome in a message
 * box. Both methods check ApplicationDeployment.IsNetworkDeployed first, because CurrentDeployment
 * is only available to a copy launched through ClickOnce.
 */
using System;
using System.Deployment.Application;
using System.Reflection;
using System.Windows;

namespace AppwizRemote
{
    /// <summary>
    /// Version and updates of the program, through its ClickOnce deployment
    /// </summary>
    public static class AppUpdate
    {
        public static string ShowVersionInAbout()
        {
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                // the published ClickOnce version, which can differ from the assembly version
                // below
                return ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            }
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static void CheckForUpdates()
        {
            // a copy started any other way has no deployment to ask, so the user is told why and
            // nothing more runs
            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                MessageBox.Show("Updates can be checked only when AppwizRemote was installed from its ClickOnce publish location.", "AppwizRemote");
                return;
            }

            try
            {
                ApplicationDeployment deployment = ApplicationDeployment.CurrentDeployment;
                // this contacts the publish location; failures there arrive as exceptions and are
                // shown by the catch below
                UpdateCheckInfo info = deployment.CheckForDetailedUpdate();

                if (!info.UpdateAvailable)
                {
                    MessageBox.Show("You are using the latest version " + deployment.CurrentVersion + ".", "AppwizRemote");
                }
                else if (MessageBox.Show("Version " + info.AvailableVersion + " is available. \n\nDo you like to update now?", "AppwizRemote", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // the new version takes effect at the next start, while this process keeps
                    // running the old one, hence the restart message
                    deployment.Update();
                    MessageBox.Show("AppwizRemote was updated. Please restart the program.", "AppwizRemote");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "AppwizRemote ErrorMessage!");
            }
        }
    }
}
