using System.Linq;
using System.Windows.Forms;
using OrionMobileWinMobile;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHasMenuAndAction()
        {
            using (var form = new FormMain())
            {
                form.Show();
                Ui.WaitFor(() => false, 300);
                var menu = form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
                Assert.Equal(new[] { "Menu", "Action" }, menu);
                var items = form.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Select(m => m.Text).Where(t => t != "-");
                Assert.Equal(new[] { "Video", "Partitions", "Scripts", "Events", "Settings", "Help", "Exit" }, items);
            }
        }
    }
}
