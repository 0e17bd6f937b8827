// Stands in for the third-party FastSmartWeakEvent<T> (a weak event that does not keep its
// subscribers alive), which is not served as a package. Written from TextService's calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WpfControlLibrary.ThirdParty
{
   /// <summary>
   /// Holds each handler's target through a WeakReference, so subscribing does not keep the target
   /// alive. A handler whose target was collected is dropped instead of called.
   /// </summary>
   public sealed class FastSmartWeakEvent<T> where T : Delegate
   {
      private sealed class Entry
      {
         public WeakReference Target;
         public MethodInfo Method;
      }

      private readonly List<Entry> _entries = new List<Entry>();

      public void Add(T eh)
      {
         if (eh == null) return;
         lock (_entries)
         {
            foreach (Delegate d in eh.GetInvocationList())
            {
               _entries.Add(new Entry { Target = d.Target == null ? null : new WeakReference(d.Target), Method = d.Method });
            }
         }
      }

      public void Remove(T eh)
      {
         if (eh == null) return;
         lock (_entries)
         {
            foreach (Delegate d in eh.GetInvocationList())
            {
               int i = _entries.FindIndex(e => e.Method == d.Method && (e.Target == null ? d.Target == null : e.Target.Target == d.Target));
               if (i >= 0) _entries.RemoveAt(i);
            }
         }
      }

      /// <summary>
      /// Calls the live handlers in subscription order, outside the lock.
      /// </summary>
      public void Raise(object sender, EventArgs e)
      {
         var calls = new List<KeyValuePair<object, MethodInfo>>();
         lock (_entries)
         {
            _entries.RemoveAll(entry =>
            {
               object target = entry.Target == null ? null : entry.Target.Target;
               if (entry.Target != null && target == null) return true;
               calls.Add(new KeyValuePair<object, MethodInfo>(target, entry.Method));
               return false;
            });
         }
         foreach (var call in calls)
         {
            call.Value.Invoke(call.Key, new[] { sender, e });
         }
      }
   }
}
