/*
 * Declares a handler signature taking a sender object and SelectionIsChanchedEventArgs.
 */
using System;

namespace PriraRel
{
    public delegate void SelectionIsChanchedEventHandler(Object sender, SelectionIsChanchedEventArgs e);
}
