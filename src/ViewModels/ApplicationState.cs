namespace Velnolor.DesktopOrdbog.ViewModels
{
    /// <summary>
    /// What the result window's page loads are waiting for: the site's start page, or the steps of
    /// a login.
    /// </summary>
    public enum ApplicationState
    {
        None,
        GetConfig,
        StartLogin,
        FinishLogin
    }
}
