/*
 * Base for objects that report property changes to bindings.
 */
using System;
using System.ComponentModel;

namespace WpfControlLibrary
{
  public abstract class NotificationObject : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void RaisePropertyChanged(string propertyName)
    {
      // Copied to a local first, so an unsubscription between the check and the call cannot leave
      // it null.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Raises each name in order and rejects a null array. A single string argument binds to the
    /// other overload.
    /// </summary>
    protected void RaisePropertyChanged(params string[] propertyNames)
    {
      if (propertyNames == null) throw new ArgumentNullException("propertyNames");
      foreach (string name in propertyNames)
      {
        RaisePropertyChanged(name);
      }
    }
  }
}
