/*
 * An extension that adds an item to a collection by running Add synchronously on the application's
 * UI dispatcher, so the caller waits until it is done.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace TortaTec
{
    public static class CollectionHelper
    {
        public static void InvokeAdd<T>(this ICollection<T> collection, T addObject)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                collection.Add(addObject);
            }));
        }
    }
}
