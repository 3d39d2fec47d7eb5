/*
 * Runs the account-creation form: a tap on the create button runs local checks on the form fields,
 * then asks globalDataModel to create the user and reports the result in a popup. The create
 * button's enabled state works as a lock that keeps one request in flight. CreateButtonPressed
 * turns it off before the request starts, and CreationCompleteHandler turns it back on only when
 * the request fails. A successful creation leads to ConfirmCreation, which records the sign-up and
 * login events and moves on to character creation.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using ICPLib;


public class CreateAccountPanel : AFUIPanel
{
    public const int minPasswordLength = 1;
	
    [SerializeField]
    private UITextField _userNameEntry;
    [SerializeField]
    private UITextField _passwordEntry;
    [SerializeField]
    private UITextField _verifyPasswordEntry;
    [SerializeField]
    private UITextField _emailEntry;
    [SerializeField]
    private UIButton _createButton;

    private void CreateButtonPressed() {
        // Taps that arrive while the button is disabled, because a request is already pending, are
        // ignored here so the same account is not submitted twice.
        if (_createButton.controlIsEnabled == false)
        {
            return;
        }

        if (CanCreate()) {
            // The button is disabled before the request goes out and stays disabled after success,
            // so the only way back to an enabled button is the failure branch of
            // CreationCompleteHandler.
            SetCreateButtonEnabled(false);
            globalDataModel.CreateUser(_userNameEntry.Text, _passwordEntry.Text, _emailEntry.Text, CreationCompleteHandler);
        }
    }

    void SetCreateButtonEnabled(bool enabled)
    {
        if (enabled)
        {
            _createButton.controlIsEnabled = true;
            _createButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            _createButton.controlIsEnabled = false;
            _createButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
        }
    }
    
    /// <summary>
    /// Receives the server result code. Zero means success, and any other value is cast to the
    /// error enum to build the failure text. When popupPanel is null, no popup is shown. A success
    /// then goes straight to ConfirmCreation, while a failure is only logged and re-enables the
    /// button.
    /// </summary>
    private void CreationCompleteHandler(int errorVal){
        string contents;
        string heading;
        bool wasSuccessful = errorVal == 0;
        if (wasSuccessful) {
            heading = "Congratulations!";
            contents = "Your account has been created!";
        } else {
            heading = "We're Sorry";
			contents = "Your " + BraveBexMobile.WebServices.Enums.eBraveBexErrorLookup.eBraveBexErrorToString((BraveBexMobile.WebServices.Enums.eBraveBexError)errorVal) + ".  Please try again.";
            SetCreateButtonEnabled(true);
        }
        
        if (popupPanel != null)
        {
            if (wasSuccessful)
            {
                EZGUIController.AddPopup(heading, contents, ConfirmCreation);
            }
            else
            {
                EZGUIController.AddPopup(heading, contents, (BraveBexUtils.Action)null);
            }
        }
        Debug.Log(heading + "    " + contents);
        if (wasSuccessful && popupPanel == null)
        {
            ConfirmCreation();
        }
    }
    
    /// <summary>
    /// Reached either from the success popup's callback or directly when there is no popup panel,
    /// so the tracking events fire once per created account.
    /// </summary>
    private void ConfirmCreation()
    {

        GATrackingSingleton.GenericEvent("signUp");
        GATrackingSingleton.GenericEvent("login");
        OCTrackingSingleton.GenericEvent(new string[] { "event9" }, string.Empty, "Other", string.Empty, float.NaN);
        OCTrackingSingleton.GenericEvent(new string[] { "event10" }, string.Empty, "Other", string.Empty, float.NaN);

        UIPanelManager.instance.BringIn("CreateCharacterPanel");
    }

    /// <summary>
    /// Checks the fields in a fixed order and reports only the first rule that fails. For example,
    /// a username of "12345" matches the digits-only pattern and stops there, while "a1" passes it.
    /// Both password fields must be filled and must match exactly, and the email may be any text
    /// that is not empty.
    /// </summary>
    private bool CanCreate() {
        bool canCreate = true;
        string message = string.Empty;
        string title=string.Empty;
        if (_userNameEntry.Text == string.Empty) {
            canCreate = false;
            title = "Whoops";
            message = "Please enter a username.";
        } else if (Regex.IsMatch(_userNameEntry.Text, @"^\d+$")) {
            canCreate = false;
            title = "Whoops";
            message = "Number only usernames are not allowed.\n\n  Please enter a username with at least one non-number.";
        } else if (_passwordEntry.Text == string.Empty) {
            canCreate = false;
            title = "Whoops";
            message = "Please enter a password.";
        } else if (_passwordEntry.Text.Length < minPasswordLength) {
            canCreate = false;
            title = "Whoops";
            message = "Your password must be at least "+minPasswordLength+" characters.";
        } else if (_verifyPasswordEntry.Text == string.Empty) {
            canCreate = false;
            title = "Whoops";
            message = "Please verify your password.";
        } else if (_verifyPasswordEntry.Text != _passwordEntry.Text) {
            canCreate = false;
            title = "Whoops";
            message = "Your password and verify password must match.";
        } else if (_emailEntry.Text == string.Empty) {
            canCreate = false;
            title = "Whoops";
            message = "Please enter your email address.";
        }

        if (!canCreate) {
            Debug.LogError(title + "    " + message);
            if (popupPanel != null)
            {
                EZGUIController.AddPopup(title, message);
            }
        }

        return canCreate;
    }
}
