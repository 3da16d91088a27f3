namespace ZWLibrary
{
    /// <summary>
    /// Thrown by a selector when the user cancels its prompt; the commands catch it and end quietly.
    /// </summary>
    public class UserBreakError : System.Exception
    {
    }
}
