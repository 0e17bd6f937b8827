namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{
    /// <summary>
    /// Tray menu items; each value is the index of its item and of its text key.
    /// </summary>
    internal enum TaskBarMenuItem
    {
        OPEN,
        HIDE,
        CLOSE
    }
}
