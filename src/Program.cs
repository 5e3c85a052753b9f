/*
 * Launches the Windows Forms app with a UserCreator main form.
 */
using System;
using System.Windows.Forms;

namespace ONTAPUserCreator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Blocks until this form closes, then the process exits.
            Application.Run(new UserCreator());
        }
    }
}
