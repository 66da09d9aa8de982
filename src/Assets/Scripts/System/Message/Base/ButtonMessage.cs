/// <summary>
/// Three void callback delegate types: two parameterless, one taking an object.
/// </summary>
public delegate void ButtonMessageFun();
public delegate void ButtonMessageFunObj(object obj);

public delegate void ButtonMsg();
