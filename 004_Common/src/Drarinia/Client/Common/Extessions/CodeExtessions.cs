/*
 * Fluent helpers for exception reporting and conditional chaining. The HandleEx family returns
 * callbacks for an exception; the message callbacks pass text to MessageBase.Info with
 * MessageType.Normal. The boolean, null and If/IfElse helpers run a supplied delegate depending on
 * a condition and hand back their receiver, so calls can be chained in one expression. DistinctBy
 * filters a sequence lazily by a derived key.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Drarinia.Client.Common.Extessions
{
    public static class CodeExtessions
    {
        /// <summary>
        /// The exception itself is ignored, and a null action is simply skipped.
        /// </summary>
        public static void ExceptionAction(this Exception t, Action action)
        {
            if (action == null) return;
            action();
        }
        /// <summary>
        /// Only Item2 of the returned tuple is set; Item1 and Item3 stay null, so callers must
        /// check them before invoking. When t is FaultException&lt;T&gt;, detailaction receives its
        /// typed Detail right away, before the caller sees the tuple. A null t throws at the
        /// GetType check.
        /// </summary>
        public static (Action<Exception>, Action<string>, Action) HandleExP<T>(this Exception t, Action<T> detailaction = null)
        {
            (Action<Exception>, Action<string>, Action) data = (null, null, null);
            if (t is FaultException<T>)
            {
            }
            else if (t.GetType() == typeof(T))
            {
            }
            else if (t is FaultException)
            {
            }
            else if (t is ObjectDisposedException)
            {
            }
            else if (t is ProtocolException)
            {
            }
            else if (t is CommunicationException)
            {
            }
            else if (t is CommunicationObjectFaultedException)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBException != null)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBMessageException != null)
            {
            }
            data.Item2 = message =>
            {

                Base.MessageBase.Info(message, null, Base.MessageType.Normal);
            };
            if (t is FaultException<T> faultExceptionT)
            {
                detailaction?.Invoke(faultExceptionT.Detail);
            }
            return data;
        }
        /// <summary>
        /// Returns the message callback with a null string. A call with no arguments,
        /// e.HandleEx&lt;X&gt;(), binds here rather than to the overload below, because C# prefers
        /// the candidate that needs no default parameter filled in.
        /// </summary>
        public static (Action<string>, string) HandleEx<T>(this Exception t)
        {
            (Action<string>, string) data = (null, null);
            if (t is FaultException<T>)
            {
            }
            else if (t.GetType() == typeof(T))
            {
            }
            else if (t is FaultException)
            {
            }
            else if (t is ObjectDisposedException)
            {
            }
            else if (t is ProtocolException)
            {
            }
            else if (t is CommunicationException)
            {
            }
            else if (t is CommunicationObjectFaultedException)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBException != null)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBMessageException != null)
            {
            }
            data.Item1 = obj =>
            {
                Base.MessageBase.Info(obj, null, Base.MessageType.Normal);
            };
            return data;
        }
        /// <summary>
        /// Runs action, if any, synchronously and returns null, so the result can't be invoked
        /// without a null check.
        /// </summary>
        public static Action<string> HandleEx<T>(this Exception t, Action action = null)
        {
            Action<string> data = null;
            if (t is FaultException<T>)
            {
            }
            else if (t.GetType() == typeof(T))
            {
            }
            else if (t is FaultException)
            {
            }
            else if (t is ObjectDisposedException)
            {
            }
            else if (t is ProtocolException)
            {
            }
            else if (t is CommunicationException)
            {
            }
            else if (t is CommunicationObjectFaultedException)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBException != null)
            {
            }
            else if (t as STSdb4.WaterfallTree.STSDBMessageException != null)
            {
            }
            action?.Invoke();
            return data;
        }

        /// <summary>
        /// TrueAction and FalseAction run action only when the flag matches, then return the flag
        /// unchanged so it can be tested or chained further.
        /// </summary>
        public static bool TrueAction(this bool t, Action action) { if (t) action(); return t; }

        public static bool FalseAction(this bool t, Action action) { if (!t) action(); return t; }
        /// <summary>
        /// For a non-nullable value type, t != null always holds, so Action always runs and
        /// NullAction never does. For nullable and reference types the check is a plain null test.
        /// </summary>
        public static T Action<T>(this T t, Action action) { if (t != null) action(); return t; }
        public static T NullAction<T>(this T t, Action action) { if (t == null) action(); return t; }

        /// <summary>
        /// Every If and IfElse overload throws ArgumentNullException for a null receiver before
        /// evaluating the predicate. Predicate&lt;T&gt; overloads test the receiver itself, while
        /// Func&lt;bool&gt; overloads test outside state. The bool returned by a Func&lt;bool&gt;
        /// action is discarded.
        /// </summary>
        public static T If<T>(this T t, Predicate<T> predicate, Action<T> action) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate(t)) action(t);
            return t;
        }
        public static T If<T>(this T t, Predicate<T> predicate, Func<bool> action) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate(t)) action();
            return t;
        }
        public static T If<T>(this T t, Func<bool> predicate, Func<bool> action) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action();
            return t;
        }
        public static T If<T>(this T t, Func<bool> predicate, Action action) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action();
            return t;
        }
        public static T If<T>(this T t, Func<bool> predicate, Action<T> action) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action(t);
            return t;
        }
        /// <summary>
        /// Exactly one of the two actions runs, then the receiver is returned.
        /// </summary>
        public static T IfElse<T>(this T t, Predicate<T> predicate, Action<T> action1, Action<T> action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate(t)) action1(t); else action2(t);
            return t;
        }
        public static T IfElse<T>(this T t, Predicate<T> predicate, Func<T, bool> action1, Func<T, bool> action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate(t)) action1(t); else action2(t);
            return t;
        }
        public static T IfElse<T>(this T t, Predicate<T> predicate, Func<bool> action1, Func<bool> action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate(t)) action1(); else action2();
            return t;
        }
        public static T IfElse<T>(this T t, Func<bool> predicate, Action action1, Action action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action1(); else action2();
            return t;
        }

        public static T IfElse<T>(this T t, Func<bool> predicate, Func<bool> action1, Func<bool> action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action1(); else action2();
            return t;
        }
        public static T IfElse<T>(this T t, Func<bool> predicate, Action<T> action1, Action<T> action2) where T : class
        {
            if (t == null) throw new ArgumentNullException();
            if (predicate()) action1(t); else action2(t);
            return t;
        }

        /// <summary>
        /// Keeps the first element for each key in source order, comparing keys with the default
        /// equality comparer. Example: apple, avocado, banana keyed by first letter yields apple,
        /// banana. Because this is an iterator, it does nothing, not even a null check on source,
        /// until it is enumerated.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>
        (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var knownKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // HashSet.Add returns false for a key already seen, which drops each later
                // duplicate.
                if (knownKeys.Add(keySelector(element)))
                    yield return element;
            }
        }
    }
}
