/*
 * Sorts the hooks attached to one command by the interfaces each one implements, so a single
 * object can fill several roles at once. The executor reads these members. Each list stays null
 * until its first hook of that kind is added, so readers check for null rather than for an empty
 * list.
 */
using System.Collections.Generic;

namespace CaldaRen
{
    internal class CommandAdvisor : ICommandAdvisor
    {
        public ICommandInterceptor Interceptor { get; private set; }

        public IList<ICommandThrowsInterceptor> ExceptionInterceptors { get; private set; }

        public IList<IBeforeCommand> Befores { get; private set; }

        public IList<IAfterCommand> Afters { get; private set; }

        public void AddAdvised(ICommandAdvised advised)
        {
            // Only one interceptor is kept, and a later one replaces the earlier one. The other
            // kinds accumulate in the order they were added.
            if (advised is ICommandInterceptor)
            {
                Interceptor = (ICommandInterceptor)advised;
            }

            if (advised is ICommandThrowsInterceptor)
            {
                if (ExceptionInterceptors == null)
                {
                    ExceptionInterceptors = new List<ICommandThrowsInterceptor>();
                }
                ExceptionInterceptors.Add((ICommandThrowsInterceptor)advised);
            }

            if (advised is IBeforeCommand)
            {
                if (Befores == null)
                {
                    Befores = new List<IBeforeCommand>();
                }
                Befores.Add((IBeforeCommand)advised);
            }

            if (advised is IAfterCommand)
            {
                if (Afters == null)
                {
                    Afters = new List<IAfterCommand>();
                }
                Afters.Add((IAfterCommand)advised);
            }
        }
    }
}
