/*
 * Runs FormMain as the application's main window on an MTA thread.
 */
using System;
using System.Windows.Forms;

namespace OrionMobileWinMobile
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
