// Stand-in for Prism (not served by any registry): the trigger that fires when an interaction
// request bound as its SourceObject is raised.
using System.Windows.Interactivity;

namespace Prism.Interactivity
{
    public class InteractionRequestTrigger : EventTrigger
    {
        protected override string GetEventName()
        {
            return "Raised";
        }
    }
}
