/// <summary>
/// Called with an action's ActionData once the character has finished that action
/// (ActionData.callBack).
/// </summary>
public delegate void ActionCompleteHandler(ActionData data);
