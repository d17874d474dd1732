/// <summary>
/// Lazily created singleton that exposes the window manager, fetching WindowManager.instance on
/// first access and keeping that reference afterwards.
/// </summary>
class GuiService
{
    static private GuiService _instance = null;
    static public GuiService instance
    {
        get
        {
            if (_instance == null)
                _instance = new GuiService();
            return _instance;
        }
    }

    private WindowManager _windowManager;
    public WindowManager windowManager
    {
        get 
        {
            if (_windowManager == null)
            {
                _windowManager = WindowManager.instance;
            }
            return _windowManager;
        }
    }
}
