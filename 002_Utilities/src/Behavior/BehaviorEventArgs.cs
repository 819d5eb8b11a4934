/*
 * Holds an event sender and an optional argument object, both fixed at construction and exposed
 * through read-only properties.
 */
using Utilities.Annotations;

namespace Utilities.Behavior
{
    public class BehaviorEventArgs
    {
        private readonly object _args;
        private readonly object _sender;

        public BehaviorEventArgs([NotNull] object sender, object args)
        {
            _sender = sender;
            _args = args;
        }

        public object Sender
        {
            get { return _sender; }
        }

        public object Args
        {
            get { return _args; }
        }
    }
}
