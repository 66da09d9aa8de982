/// <summary>
/// Void callback delegate type that takes no arguments.
/// </summary>
public delegate void AnimationEnd();
