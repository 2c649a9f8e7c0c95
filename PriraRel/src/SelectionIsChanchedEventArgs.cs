using System;

namespace PriraRel
{
    /// <summary>
    /// Arguments of SelectionIsChaned: the sender is the curve whose check mark was set.
    /// </summary>
    public class SelectionIsChanchedEventArgs : EventArgs
    {
    }
}
