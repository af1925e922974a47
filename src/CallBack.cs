/// <summary>
/// A plain callback, e.g. for a notification button.
/// </summary>
public delegate void CallBack();
