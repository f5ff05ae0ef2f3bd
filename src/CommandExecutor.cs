/*
 * Runs one command call through its hooks. Every before hook gets the command parameter, then the
 * interceptor produces a result (or the plain invocation does when there is no interceptor), and
 * the after hooks receive that result. A failure in a before hook or in the call goes to the
 * exception hooks instead, and the after hooks then do not run.
 */
using System;
using System.Reflection;

namespace CaldaRen
{
    internal class CommandExecutor : ICommandExecutor
    {
        private readonly IInvocation invocation;
        private readonly ICommandAdvisor commandAdvisor;

        public CommandExecutor(IInvocation invocation, ICommandAdvisor commandAdvisor) { this.invocation = invocation; this.commandAdvisor = commandAdvisor; }

        void ICommandExecutor.Execute()
        {
            if (invocation == null)
                throw new Exception("invocation is null");

            // With no advisor there are no hooks, so the call goes straight through.
            if (commandAdvisor == null)
            {
                invocation.Proceed();
                return;
            }

            object result;

            try
            {
                //前置通知
                CommandBefore();

                result = commandAdvisor.Interceptor != null ? commandAdvisor.Interceptor.Invoke(invocation) : invocation.Proceed();

            }
            catch (Exception ex)
            {
                // Proceed reaches the target through reflection, which wraps the command's own
                // exception. Unwrapping it hands the hooks the exception the command actually
                // threw.
                if (ex is TargetInvocationException)
                {
                    ex = ex.InnerException;
                }

                //异常通知
                if (commandAdvisor.ExceptionInterceptors == null)
                    throw;

                foreach (var afterThrowing in commandAdvisor.ExceptionInterceptors)
                {
                    afterThrowing.AfterThrowing(ex);
                }
                return;
            }

            //后置通知
            CommandAfter(result);
        }

        private void CommandBefore()
        {
            if (commandAdvisor.Befores == null) return;

            foreach (var advised in commandAdvisor.Befores)
            {
                advised.Before(invocation.Parameter);
            }
        }

        private void CommandAfter(object result)
        {
            if (commandAdvisor.Afters == null) return;

            foreach (var advised in commandAdvisor.Afters)
            {
                advised.After(result);
            }
        }
    }
}
