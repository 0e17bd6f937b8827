using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace WpfControlLibrary.DataGrid.Filters
{
  /// <summary>
  /// One command per grid that clears every column's filter. Each FilterCell adds its own clear
  /// handler and can-execute check; the command can execute while any check returns true.
  /// </summary>
  public class ClearAllFiltersCommand : ICommand
  {
    readonly List<Action<object>> _handlers = new List<Action<object>>();
    readonly List<Func<bool>> _canExecuteHandlers = new List<Func<bool>>();

    public ClearAllFiltersCommand(Action<object> handler, Func<bool> canExecuteHandler)
    {
      AddHandler(handler);
      AddCanExecuteHandler(canExecuteHandler);
    }

    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public void AddHandler(Action<object> handler)
    {
      _handlers.Add(handler);
    }

    public void RemoveHandler(Action<object> handler)
    {
      _handlers.Remove(handler);
    }

    public void AddCanExecuteHandler(Func<bool> canExecuteHandler)
    {
      _canExecuteHandlers.Add(canExecuteHandler);
    }

    public void RemoveCanExecuteHandler(Func<bool> canExecuteHandler)
    {
      _canExecuteHandlers.Remove(canExecuteHandler);
    }

    public bool CanExecute(object parameter)
    {
      return _canExecuteHandlers.Exists(h => h());
    }

    public void Execute(object parameter)
    {
      // A copy, since a cleared filter may unload a cell that removes its handler.
      foreach (var h in _handlers.ToArray()) h(parameter);
    }
  }
}
