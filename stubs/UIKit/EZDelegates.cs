// Stand-in for the UI kit's control delegate types (no engine runs here).

// Called for every pointer event a control gets, before the control acts on it.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

// Called when a control's value changes (for buttons: when it is tapped).
public delegate void EZValueChangedDelegate(IUIObject obj);
