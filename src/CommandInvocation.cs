/*
 * Holds one pending reflective call of a command method with its single parameter, so an
 * interceptor can decide whether and when to run it through Proceed.
 */
using System;
using System.Reflection;

namespace CaldaRen
{
    internal class CommandInvocation : IInvocation
    {
        public object Parameter { get; private set; }

        public MethodInfo Method { get; private set; }

        public ViewCommand Target { get; private set; }

        public CommandInvocation(MethodInfo method, object parameter, ViewCommand target)
        {
            this.Parameter = parameter;
            this.Method = method;
            this.Target = target;            
        }

        public object Proceed()
        {
            if (this.Method == null)
            {
                throw new Exception("Method is null");
            }
            if (this.Target == null)
            {
                throw new Exception("Target is null");
            }

            // The parameter is passed as the only argument, so Method must take exactly one
            // parameter. A void method yields null.
            return this.Method.Invoke(this.Target, new object[] { this.Parameter });
        }
    }
}
