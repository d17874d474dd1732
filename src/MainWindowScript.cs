/// <summary>
/// Base for window content scripts; subclasses react to open and close by overriding the handler.
/// </summary>
class MainWindowScript : BaseBehaviour {

  public WindowPanelController windowController;

  // Use this for initialization
  void Awake () {
    // windowController must be assigned before Awake runs.
    windowController.onChangeState += OnChangeStateHandler;
  }

  protected virtual void OnChangeStateHandler(bool isOpened, bool isShown) {
    // this is virtual method to be overriden later
  }
}
