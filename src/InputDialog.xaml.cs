using System;
using System.Windows;

namespace AppwizRemote
{
    /// <summary>
    /// Interaction logic for InputDialog.xaml
    /// </summary>
    public partial class InputDialog : Window
    {
        public InputDialog(string question)
        {
            InitializeComponent();
            lblQuestion.Content = question;
        }

        public void ShowtxtAnswer()
        {
            //default value is the local PC
            txtAnswer.Text = Environment.MachineName;
        }

        public string Answer()
        {
            return txtAnswer.Text;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //a typed name replaces the default value
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }
    }
}
