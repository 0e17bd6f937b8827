/*
 * General settings view holding an editable email address list, with an event raised on change.
 */
using System;
using System.Collections.Generic;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public interface IGeneralSettingsView
    {
        IList<string> GetEmailAddresses();

        void SetEmailAdresses(IList<string> emailAdresses);

        event EventHandler EmailAddressChanged;
    }
}
