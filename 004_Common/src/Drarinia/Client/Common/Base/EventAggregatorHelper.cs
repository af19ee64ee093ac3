/*
 * Shares one static Prism IEventAggregator, which is null until some caller assigns it.
 */
using Prism.Events;

namespace Drarinia.Client.Common.Base
{
    public class EventAggregatorHelper
    {
        public static IEventAggregator EventAggregator { get; set; }
    }
}
