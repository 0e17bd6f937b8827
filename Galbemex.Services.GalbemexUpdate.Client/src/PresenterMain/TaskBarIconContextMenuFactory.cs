using System.Windows;
using System.Windows.Controls;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{
    /// <summary>
    /// The task bar icon's context menu factory
    /// </summary>
    internal class TaskBarIconContextMenuFactory
    {
        /// <summary>
        /// The view
        /// </summary>
        private IMainView m_view;

        /// <summary>
        /// The menu
        /// </summary>
        private ContextMenu m_menu;

        // TaskBar Icon context menu translation keys 
        /// <summary>
        /// The c_ menu options
        /// </summary>
        static readonly string[] c_MenuOptions = 
        {
            "VRI:TaskBarOpen",
            "VRI:TaskBarHide",
            "VRI:TaskBarClose",
        };

        /// <summary>
        /// Creates the task bar icon context menu.
        /// </summary>
        /// <param name="view">The view.</param>
        public void CreateTaskBarIconContextMenu(IMainView view)
        {
            m_view = view;

            // Each call builds a fresh menu and replaces the previous one on the view.
            m_menu = new ContextMenu();

            // Items are added in the same order as c_MenuOptions; TranslateContextMenu relies on
            // item i matching key i.
            MenuItem mnuOpen = new MenuItem();
            // Resource translation
            mnuOpen.Header = Translator.Instance.TranslateText(c_MenuOptions[(int)TaskBarMenuItem.OPEN]);
            // Menu item clicks are forwarded to the view, which raises the matching show, hide or
            // close event.
            mnuOpen.Click += ContextMenuOpen_Click;
            m_menu.Items.Add(mnuOpen);

            MenuItem mnuHide = new MenuItem();
            // Resource translation
            mnuHide.Header = Translator.Instance.TranslateText(c_MenuOptions[(int)TaskBarMenuItem.HIDE]);
            mnuHide.Click += ContextMenuHide_Click;
            m_menu.Items.Add(mnuHide);

            MenuItem mnuClose = new MenuItem();
            // Resource translation
            mnuClose.Header = Translator.Instance.TranslateText(c_MenuOptions[(int)TaskBarMenuItem.CLOSE]);
            mnuClose.Click += ContextMenuClose_Click;
            m_menu.Items.Add(mnuClose);

            // The view only receives the menu after all three items are in place.
            view.NotifyIconContextMenu = m_menu;
        }

        /// <summary>
        /// Click event handler for context menu show item clicked .
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ContextMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            m_view.RaiseShowEvent(sender, e);
        }

        /// <summary>
        /// Click event handler for context menu hide item clicked .
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ContextMenuHide_Click(object sender, RoutedEventArgs e)
        {
            m_view.RaiseHideEvent(sender, e);
        }

        /// <summary>
        /// Click event handler for context menu close item clicked .
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ContextMenuClose_Click(object sender, RoutedEventArgs e)
        {
            m_view.RaiseCloseAppEvent(sender, e);
        }

        /// <summary>
        /// Translates the context menu.
        /// </summary>
        public void TranslateContextMenu()
        {
            // Must only be called after CreateTaskBarIconContextMenu, since m_menu is null until
            // then.
            for (int i = 0; i < c_MenuOptions.Length; ++i)
            {
                // Item index i has to line up with key index i, so adding, removing or reordering
                // menu items or keys breaks this match.
                MenuItem menuItem = m_menu.Items[i] as MenuItem;
                string translatedString = Translator.Instance.TranslateText(c_MenuOptions[i]);
                // Only the header text changes; the click handlers set at creation stay attached.
                menuItem.Header = translatedString;
            }
        }
    }
}
