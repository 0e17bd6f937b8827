using System.Windows;
using Galbemex.Services.GalbemexUpdate.Client.PresenterMain;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewMain
{
    /// <summary>
    /// Shows the client's version, id and roles; OK or Esc closes it.
    /// </summary>
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();
            DataContext = new AbouBoxViewModel();
        }
    }
}
