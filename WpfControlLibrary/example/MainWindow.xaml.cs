/*
 * Example entry point: Main runs a window whose DataGrid pages through 100,000 generated rows by
 * way of a VirtualizedQueryableCollectionView, with a RowFilter attached that narrows that same
 * view.
 */
using System;
using System.Linq;
using System.Windows;
using WpfControlLibrary.Data;
using WpfControlLibrary.DataGrid.Filters;

namespace WpfControlLibraryExample
{
   public class Row
   {
      public int Id { get; set; }
      public string Name { get; set; }
   }

   public partial class MainWindow : Window
   {
      [STAThread]
      public static void Main()
      {
         new Application().Run(new MainWindow());
      }

      public MainWindow()
      {
         InitializeComponent();
         var rows = Enumerable.Range(1, 100000).Select(i => new Row { Id = i, Name = "Item " + i }).ToList();
         var view = new VirtualizedQueryableCollectionView(rows.AsQueryable());
         Grid.ItemsSource = view;
         // RowFilter is given the view itself, since it narrows the rows by setting the view's
         // Filter.
         Grid.SetDataGridFilter(new RowFilter(view));
      }
   }
}
