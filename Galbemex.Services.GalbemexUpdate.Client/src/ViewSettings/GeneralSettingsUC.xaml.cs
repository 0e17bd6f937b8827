/*
 * Edits a variable-length list of e-mail addresses laid out in the listEmailAdresses grid. The
 * first text box, emailAddress, is created by the markup. Each added row holds a new text box and
 * a Delete button in the same grid row. lstEmailBoxesActive tracks the text boxes in order.
 * GetEmailAddresses reads the non-empty ones, and SetEmailAdresses fills them, adding rows when
 * needed. EmailAddressChanged fires when an added box loses focus or a row is deleted. The add
 * button is hidden once the grid reaches ten children, counting both boxes and buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewSettings
{
    /// <summary>
    /// Interaction logic for GeneralSettingsUC.xaml
    /// </summary>
    public partial class GeneralSettingsUC : UserControl, IGeneralSettingsView
    {
        /// <summary>
        /// Starts with the markup's box; GetEmailTextBox appends new boxes in creation order, and
        /// removal keeps the others in order.
        /// </summary>
        private List<TextBox> lstEmailBoxesActive = new List<TextBox>();

        public GeneralSettingsUC()
        {
            InitializeComponent();
            lstEmailBoxesActive.Add(emailAddress);
        }

        /// <summary>
        /// Addresses come back in box order, with empty boxes skipped.
        /// </summary>
        public IList<string> GetEmailAddresses()
        {
            var emailAdresses = new List<string>();
            foreach (TextBox emailAddressTextBox in lstEmailBoxesActive)
            {
                var emailText = emailAddressTextBox.Text;

                if (ValidEmailAdress(emailText))
                {
                    emailAdresses.Add(emailText);
                }
            }


            return emailAdresses;
        }

        private bool ValidEmailAdress(string emailAddress)
        {
            // Only empty text is rejected; the address format is not checked.
            if (emailAddress.Length <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Boxes beyond the number of addresses keep their current text; no rows are removed.
        /// </summary>
        public void SetEmailAdresses(IList<string> emailAddresses)
        {
            for (int i = 0; i < emailAddresses.Count; i++)
            {
                if (i < lstEmailBoxesActive.Count)
                {
                    lstEmailBoxesActive[i].Text = emailAddresses[i];
                }
                else
                {
                    // Reuses the add handler with null arguments; it appends the new box, so the
                    // last list entry is the box just created.
                    buttonAddEmail_Click(null, null);
                    lstEmailBoxesActive[lstEmailBoxesActive.Count - 1].Text =
                        emailAddresses[i];
                }
            }
        }

        public event EventHandler EmailAddressChanged;

        private void buttonAddEmail_Click(object sender, RoutedEventArgs e)
        {
            // Rows are added here but never removed on delete, so row indexes keep growing and
            // stay unique.
            listEmailAdresses.RowDefinitions.Add(new RowDefinition());

            TextBox newTextBox = GetEmailTextBox();
            Button newButton = GetMinusButton();

            // The new row is the last definition, at index Count - 1.
            Grid.SetRow(newTextBox, listEmailAdresses.RowDefinitions.Count - 1);
            Grid.SetRow(newButton, listEmailAdresses.RowDefinitions.Count - 1);
            Grid.SetColumn(newTextBox, 0);
            Grid.SetColumn(newButton, 1);

            listEmailAdresses.Children.Add(newTextBox);
            listEmailAdresses.Children.Add(newButton);

            // Once a row has been added, every Delete button in the grid is shown.
            SetVisibilityForFirstEmailRemoveButton(Visibility.Visible);

            // Each added row adds two children, so this limit is reached after fewer than ten
            // address rows.
            if (listEmailAdresses.Children.Count >= 10)
            {
                plusButton.Visibility = Visibility.Hidden;
            }
        }

        private TextBox GetEmailTextBox()
        {

            TextBox newTextBox = new TextBox();
            
            newTextBox.Width = 200;
            newTextBox.Margin = new Thickness(0, 5, 0, 0);
            // The new box raises EmailAddressChanged whenever it loses focus.
            newTextBox.LostFocus += EmailAddressUpdate;
            // Registering here means every box this method creates is tracked, whether or not it
            // is placed in the grid.
            lstEmailBoxesActive.Add(newTextBox);

            return newTextBox;
        }

        private Button GetMinusButton()
        {
            var newButton = new Button
            {
                Content = "Delete",
                Margin = new Thickness(10, 5, 0, 0)
            };
            newButton.Click += minus_Click;

            return newButton;
        }

        private void minus_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's row identifies its text box, because both were given the same
            // unique row.
            var row = Grid.GetRow(sender as UIElement);
            listEmailAdresses.Children.Remove(sender as UIElement);

            // Removing inside the loop is allowed only because the loop breaks straight
            // afterwards.
            foreach (UIElement element in listEmailAdresses.Children)
            {
                if (row == Grid.GetRow(element) && element is TextBox)
                {
                    lstEmailBoxesActive.Remove(element as TextBox);
                    listEmailAdresses.Children.Remove(element);
                    break;
                }
            }

            // Once the grid is down to two children or fewer, the remaining Delete buttons are
            // hidden.
            if (listEmailAdresses.Children.Count <= 2)
            {
                SetVisibilityForFirstEmailRemoveButton(Visibility.Collapsed);

            }

            if (listEmailAdresses.Children.Count < 10)
            {
                plusButton.Visibility = Visibility.Visible;
            }

            // Raised after a delete because the removed box's address no longer appears in
            // GetEmailAddresses.
            EmailAddressUpdate(null, null);
        }

        /// <summary>
        /// Despite its name, this sets the visibility of every Button in the grid.
        /// </summary>
        private void SetVisibilityForFirstEmailRemoveButton(Visibility vis)
        {
            foreach (UIElement element in listEmailAdresses.Children)
            {
                if (element is Button)
                {
                    element.Visibility = vis;
                }
            }
        }


        /// <summary>
        /// Its signature matches a routed event handler so it can serve as the LostFocus handler;
        /// minus_Click calls it with nulls.
        /// </summary>
        private void EmailAddressUpdate(object sender, RoutedEventArgs e)
        {
            if (EmailAddressChanged != null)
            {
                EmailAddressChanged(this, new EventArgs());
            }
        }
    }
}
