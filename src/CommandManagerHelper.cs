/*
 * Keeps CanExecuteChanged handlers as WeakReference entries so the list does not keep them alive,
 * and invokes or subscribes them on demand. AddWeakReferenceHandler creates the list lazily
 * through its ref parameter. The other methods take the list as it is and return at once on null.
 * Entries whose target has been collected are pruned when handlers are called or removed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace CaldaRen
{
    /// <summary>
    /// 以弱引用保存 CanExecuteChanged 事件处理，并挂到 CommandManager.RequerySuggested 上
    /// </summary>
    internal static class CommandManagerHelper
    {
        /// <summary>
        /// 调用每个仍存活的处理
        /// </summary>
        internal static void CallWeakReferenceHandlers(List<WeakReference> handlers)
        {
            if (handlers == null)
            {
                return;
            }
            // 先复制一份，处理中增删事件不影响本次调用
            EventHandler[] callees = new EventHandler[handlers.Count];
            int count = 0;
            // Walking from the end lets RemoveAt drop dead entries without shifting indexes still
            // to be visited. As a result, live handlers are invoked in reverse order of addition.
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                // Target is null once the handler has been collected, and the cast also yields
                // null for any stored object that is not an EventHandler; both cases are removed.
                EventHandler handler = handlers[i].Target as EventHandler;
                if (handler == null)
                {
                    // 已被回收的处理移除
                    handlers.RemoveAt(i);
                }
                else
                {
                    callees[count] = handler;
                    count++;
                }
            }
            for (int i = 0; i < count; i++)
            {
                // Each handler gets a null sender and empty args; an exception thrown by one stops
                // the remaining handlers in this call.
                callees[i](null, EventArgs.Empty);
            }
        }

        internal static void AddHandlersToRequerySuggested(List<WeakReference> handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (WeakReference handlerRef in handlers)
            {
                EventHandler handler = handlerRef.Target as EventHandler;
                if (handler != null)
                {
                    CommandManager.RequerySuggested += handler;
                }
            }
        }

        internal static void RemoveHandlersFromRequerySuggested(List<WeakReference> handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (WeakReference handlerRef in handlers)
            {
                EventHandler handler = handlerRef.Target as EventHandler;
                if (handler != null)
                {
                    CommandManager.RequerySuggested -= handler;
                }
            }
        }

        internal static void AddWeakReferenceHandler(ref List<WeakReference> handlers, EventHandler handler, int defaultListSize)
        {
            if (handlers == null)
            {
                // A non-positive defaultListSize falls back to the list's default capacity.
                handlers = (defaultListSize > 0 ? new List<WeakReference>(defaultListSize) : new List<WeakReference>());
            }
            // There is no duplicate check: adding the same handler twice stores two entries, and
            // it is then invoked twice.
            handlers.Add(new WeakReference(handler));
        }

        internal static void RemoveWeakReferenceHandler(List<WeakReference> handlers, EventHandler handler)
        {
            if (handlers == null)
            {
                return;
            }
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                EventHandler existingHandler = handlers[i].Target as EventHandler;
                // Removes every entry equal to the handler, not just the first, and drops
                // collected entries in the same pass.
                if (existingHandler == null || existingHandler == handler)
                {
                    handlers.RemoveAt(i);
                }
            }
        }
    }
}
