/// <summary>
/// Lifecycle of a window; windowNewPlayer accepts typing only while opened.
/// </summary>
public enum WindowState { closed, opening, opened, closing }
