/*
 * Shows a localized message dialog with either OK and Cancel buttons or a single OK button with a
 * close button. Each of Init and InitAsOneButton calls InitCommon first, which looks up the
 * message text by type, formats up to two parameters into it and stores the handlers. The click
 * methods close the window and then call the stored handler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


internal class Dialog : MainWindowScript
{
    public Transform okButton;
    public GameObject cancelButton;
    public GameObject closeButton;

    public tk2dTextMesh textMesh;

    public Vector3 if2buttonsPos;

    /// <summary>
    /// Maps each DialogTextTypes value to a language key; First throws if a requested type is not
    /// in this list.
    /// </summary>
    public List<DialogText> strings = new List<DialogText>();

    private Handler okHandler;
    private Handler cancelHandler;

    public void InitCommon(Handler _okHandler, Handler _cancelHandler, DialogTextTypes textType, params string[] param)
    {
        var tmpString = LanguageDispatcher.instance.GetString((from a in strings.AsEnumerable() where a.type == textType select a).First().text);

        if (param != null && param.Length > 0)
        {
            // One parameter fills {0}; two fill {0} and {1}.
            if (param.Length == 1)
            {
                textMesh.text = string.Format(tmpString, param[0]);
            }

            if (param.Length == 2)
            {
                textMesh.text = string.Format(tmpString, param[0], param[1]);
            }


        }
        else
        {
            textMesh.text = tmpString;
        }

        okHandler = _okHandler;
        cancelHandler = _cancelHandler;

    }

    public void Init(Handler _okHandler, Handler _cancelHandler, DialogTextTypes textType, params string[] param)
    {
        InitCommon(_okHandler, _cancelHandler, textType, param);

        // Puts OK at the two-button position, shows Cancel, hides the close button and makes sure
        // OK's button component is enabled.
        okButton.localPosition = if2buttonsPos;
        if (cancelButton != null)
        {
            cancelButton.SetActive(true);
        }

        okButton.GetComponent<tk2dButton>().enabled = true;

        if (closeButton != null)
        {
            closeButton.SetActive(false);
        }
    }

    public void InitAsOneButton(Handler _okHandler, Handler _cancelHandler, DialogTextTypes textType, params string[] param)
    {
        InitCommon(_okHandler, _cancelHandler, textType, param);

        // Moves OK along its own x axis by minus its local x offset, and hides Cancel in favor of
        // the close button.
        okButton.Translate(-okButton.localPosition.x, 0, 0);
        if (cancelButton != null)
        {
            cancelButton.SetActive(false);
        }

        if (closeButton != null)
        {
            closeButton.SetActive(true);
        }
    }


    public void OkClick()
    {
        // The window is closed before the handler runs. The handler is then cleared, so a second
        // click does not call it again until a new Init.
        windowController.Close();
        if (okHandler != null)
        {
            okHandler();

        }
        okHandler = null;
    }


    public void CancelClick()
    {
        windowController.Close();
        if (cancelHandler != null)
        {
            cancelHandler();
        }

        cancelHandler = null;
    }

    /// <summary>
    /// Only closes the window; neither handler is called.
    /// </summary>
    public void CloseClick()
    {
        windowController.Close();
    }

    public delegate void Handler();
}


[System.Serializable]
public class DialogText
{
    public DialogTextTypes type;
    public string text;
    public DialogText(DialogTextTypes _type, string _text)
    {
        type = _type;
        text = _text;
    }
}
