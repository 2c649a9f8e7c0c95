using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace HMLibrary
{
    /// <summary>
    /// Base of the settings and inrush models: a property setter stores its value through
    /// ApplyPropertyChange, which raises PropertyChanged with the name of the mapped field
    /// (for example "_Limit1High") while tracking is on.
    /// </summary>
    public abstract class NotifyPropertyChangeObject : INotifyPropertyChanged
    {
        private int _trackingStopped;

        public event PropertyChangedEventHandler PropertyChanged;

        public void StopTracking() { _trackingStopped++; }

        public void StartTracking() { if (_trackingStopped > 0) _trackingStopped--; }

        public bool IsTrackingEnabled() { return _trackingStopped == 0; }

        protected internal void RaisePropertyChanged(string name)
        {
            if (IsTrackingEnabled() && PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    public static class NotifyPropertyChangeObjectExtensions
    {
        /// <summary>
        /// Stores value in field; only a different value is announced.
        /// </summary>
        public static void ApplyPropertyChange<T, F>(this T target, ref F field, Expression<Func<T, F>> mapping, F value) where T : NotifyPropertyChangeObject
        {
            if (Equals(field, value)) return;
            field = value;
            target.RaisePropertyChanged(((MemberExpression)mapping.Body).Member.Name);
        }
    }
}
