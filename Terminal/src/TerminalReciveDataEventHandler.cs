/*
 * Declares the handler signature, a sender object plus a TerminalReciveDataEventArg payload.
 */
namespace Terminal
{
    public delegate void TerminalReciveDataEventHandler(object sender, TerminalReciveDataEventArg e);
}
